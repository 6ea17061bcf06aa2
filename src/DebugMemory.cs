/*
 * When isDebug is on, this keeps the object across scene loads. It also shows the Profiler's
 * allocated memory against reserved memory, in kilobytes with the percentage used, refreshed every
 * frame.
 */
using UnityEngine;

public class DebugMemory : MonoBehaviour {

	public bool isDebug = false;
	private string text = string.Empty;

	/// <summary>
	/// isDebug is read here only once, so turning it on later shows the label but does not keep the
	/// object across loads.
	/// </summary>
	void Awake() {
		if (!isDebug) {
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	void Update () {
		if (!isDebug) {
			return;
		}
		uint totalAllocatedMemory = UnityEngine.Profiler.GetTotalAllocatedMemory();
		uint totalReservedMemory = UnityEngine.Profiler.GetTotalReservedMemory();
		// Example: 2,048,000 bytes allocated of 4,096,000 reserved gives "total:2,000/4,000
		// Kbyte(50.0%)". The integer division drops remainders below 1 KB.
		text = string.Format("total:{0:#,##0}/{1:#,##0} Kbyte({2:f1}%)",
			 totalAllocatedMemory / 1024, totalReservedMemory / 1024, 100.0 * totalAllocatedMemory / totalReservedMemory);
	}

	public static long GetApplicationUsedMemorySize() {
		// The using block disposes the Java class handle after the static call returns.
		using(var jc = new AndroidJavaClass("com.example.UnityDebug")) {
			return jc.CallStatic<long>("getUsedMemorySize");
		}
	}

	void OnGUI() {
		if (!isDebug) {
			return;
		}
		// On a 1920x1080 screen this gives a 192x27 label with font size 27.
		float width = Screen.width / 10f;
		float height = Screen.height / 40f;
		var style = new GUIStyle();
		style.fontSize = (int)height;
		GUILayout.Label(text, style, GUILayout.Width(width), GUILayout.Height(height));
	}
}
