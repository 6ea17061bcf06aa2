/*
 * Mirrors a touch on the Animator's isTouch flag and moves the sprite to the touch point through
 * the camera named "Touch Camera". A tap holds the flag only briefly, and Update clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouchSpriteController : MonoBehaviour
{
	private bool isTap;
	private int delay;
	private Animator animator;
	private Camera touchCamera;
	
	void Awake ()
	{
		animator = GetComponent<Animator> ();
		GameObject touchCameraObject = GameObject.Find ("Touch Camera");
		if (touchCameraObject != null) {
			touchCamera = touchCameraObject.GetComponent<Camera> ();
		}
	}
	
	public void Touch (bool isTouch, bool isTap_, Vector3 position)
	{
		animator.SetBool ("isTouch", isTouch);
		
		this.isTap = isTap_;
		// A tap keeps isTouch true for two Update calls before it is cleared.
		this.delay = this.isTap ? 2 : 0;
		
		if (!isTouch) {
			return;
		}

		if (touchCamera == null) {
			return;
		}
		
		Vector3 worldPosition = touchCamera.ViewportToWorldPoint (position);
		transform.position = worldPosition;
	}
	
	void Update ()
	{
		if (delay > 0 && --delay == 0) {
			animator.SetBool ("isTouch", false);
		}
	}
}
