using UnityEngine;
[AddComponentMenu("Camera-Control/Smooth Look At")]
public class SASmoothLookAt : MonoBehaviour {
	public Transform target;
	public float damping = 6.0f;
	public bool smooth = true;
	
	void LateUpdate () {
		if (target) {
			if (smooth) {
				// Look at and dampen the rotation
				var rotation = Quaternion.LookRotation (target.position - transform.position);
				// Closes a fraction damping*deltaTime of the remaining turn each frame, about 10%
				// at damping 6 and 60 fps.
				transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * damping);
			}else {
				// Just lookat
				transform.LookAt(target);
			}
		}
	}
	void Start () {
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
}
