// Replacement for the NGUI-style UI library (not served by a registry): NGUITools, the helpers that make
// children and widgets, and UICamera, the UI's event camera - it casts each touch into the UI, says whether
// the touch is over a UI element, and sends NGUI's OnPress and OnClick to what it hits.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent) { return AddChild(parent, (GameObject)null); }
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (prefab != null) go.name = prefab.name;
		if (parent != null)
		{
			var t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero; t.localRotation = Quaternion.identity; t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
	public static T AddChild<T>(GameObject parent) where T : Component { var go = AddChild(parent); go.name = typeof(T).Name; return go.AddComponent<T>(); }
	public static T AddWidget<T>(GameObject go) where T : UIWidget { return AddWidget<T>(go, 0); }
	public static T AddWidget<T>(GameObject go, int depth) where T : UIWidget
	{
		var w = AddChild<T>(go);
		w.depth = depth;
		return w;
	}
	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static void Destroy(Object obj) { if (obj != null) Object.Destroy(obj); }
	public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }
	/// <summary>Sound output is the device's: the stand-in logs what would play.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
	{
		if (clip != null && volume > 0.01f) Debug.Log("PlaySound: " + clip.name);
		// No sound plays and null is returned, whereas NGUI plays the clip through an AudioSource
		// and returns that source.
		return null;
	}
	public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : go.GetComponentInParent<T>(); }
}

public class UICamera : MonoBehaviour
{
	public static bool isOverUI { get; private set; }
	public static RaycastHit lastHit;
	public static GameObject hoveredObject { get; private set; }
	public static UICamera current;
	public static Vector2 lastTouchPosition;
	public LayerMask eventReceiverMask = -1;
	Camera mCam;
	GameObject mPressed;

	void Awake() { mCam = GetComponent<Camera>(); }

	void Update()
	{
		isOverUI = false;
		// Only the first touch is read and the mouse is ignored, whereas NGUI's UICamera also
		// handles mouse input and further touches.
		if (mCam == null || Input.touchCount == 0) { hoveredObject = null; return; }
		var touch = Input.GetTouch(0);
		lastTouchPosition = touch.position;
		RaycastHit hit;
		GameObject over = null;
		if (Physics.Raycast(mCam.ScreenPointToRay(touch.position), out hit, mCam.farClipPlane - mCam.nearClipPlane + 1f, eventReceiverMask))
		{
			lastHit = hit;
			over = hit.collider.gameObject;
			isOverUI = true;
		}
		hoveredObject = over;
		current = this;
		if (touch.phase == TouchPhase.Began && over != null)
		{
			mPressed = over;
			over.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		}
		else if (touch.phase == TouchPhase.Moved && mPressed != null)
		{
			mPressed.SendMessage("OnDrag", touch.deltaPosition, SendMessageOptions.DontRequireReceiver);
		}
		else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && mPressed != null)
		{
			var pressed = mPressed;
			mPressed = null;
			pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (pressed == over && touch.phase == TouchPhase.Ended) pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		current = null;
	}
}
