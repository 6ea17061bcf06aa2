// Stand-in for the Lobi Rec video-recording SDK: the recorder component LobiRecScene (on the main camera,
// found by its type name) and the Android bridge LobiRecBridge. Nothing is recorded or posted: a capture
// is only timed, and the post view closes at once with "not posted" unless a test's own call sets the
// result (SetTestPostResult). The namespace LobiCore, which two of the game's files import, is here.
using UnityEngine;

namespace LobiCore
{
	/// <summary>The SDK's Android side, reached through AndroidJavaClass.</summary>
	[AndroidJavaStandIn("com.kayac.lobi.sdk.rec.unity.LobiRecBridge")]
	public static class LobiRecBridge
	{
		public static int playViewsOpened;
		public static void openLobiPlayActivity() { playViewsOpened++; Debug.Log("LobiRecBridge: Lobi Play opened"); }
	}
}

public class LobiRecScene : MonoBehaviour
{
	GameObject m_ReleaseCallback;
	string m_PostResult = "{\"try_post\":0,\"twitter_share\":0,\"facebook_share\":0,\"youtube_share\":0,\"nicovideo_share\":0}";
	public bool isCapturing { get; private set; }
	public float capturedSeconds { get; private set; }
	public int postViewsPresented { get; private set; }
	public int playViewsPresented { get; private set; }

	/// <summary>For tests only: the JSON that the next post view reports when it closes.</summary>
	public void SetTestPostResult(string json) { m_PostResult = json; }

	void SetReleaseCallback(GameObject target) { m_ReleaseCallback = target; }
	void StartCapture() { isCapturing = true; capturedSeconds = 0f; Debug.Log("LobiRec: StartCapture"); }
	void StopCapture() { isCapturing = false; Debug.Log("LobiRec: StopCapture after " + capturedSeconds.ToString("F1") + " s"); }
	void Update() { if (isCapturing) capturedSeconds += Time.deltaTime; }
	void PresentLobiPost(GameObject callbackTarget)
	{
		postViewsPresented++;
		Debug.Log("LobiRec: PresentLobiPost");
		if (callbackTarget != null) callbackTarget.SendMessage("DismissingPostVideoViewCallback", m_PostResult, SendMessageOptions.DontRequireReceiver);
	}
	void PresentLobiPlay() { playViewsPresented++; Debug.Log("LobiRec: PresentLobiPlay"); }
	void OnDestroy() { if (m_ReleaseCallback != null) m_ReleaseCallback.SendMessage("ReleaseLobiRecScene", SendMessageOptions.DontRequireReceiver); }
}
