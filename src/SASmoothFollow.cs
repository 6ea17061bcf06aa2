/*
 * Keeps the camera behind the target at distance, easing its yaw and height toward the target's on
 * each late update and then aiming at the target.
 */
using UnityEngine;
[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SASmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	
	void LateUpdate () {
		if (!target)
			return;
		
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// The factor is damping*deltaTime, so 3 at 60 fps moves the camera 5% of the remaining
		// angle per frame.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Position is rebuilt from the target every frame, so only yaw and height are smoothed and
		// the horizontal offset follows at once.
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		var p=transform.position;
		p.y=currentHeight;
		transform.position =p;
		transform.LookAt (target);	
	}
}
