/*
 * In Sequence camera mode, this turns the character's head toward the main camera during each IK
 * pass. The look-at weight ramps in and out along a cubic Bezier shaped by q1 and q2. Each cut,
 * detected as a change in cameraSequencer.current, drops the weight to zero and rerolls whether
 * aiming is allowed. Aiming then happens only while the camera lies within viewAngle degrees of
 * the character's forward direction.
 */
using UnityEngine;

public class FaceTrackCamera : MonoBehaviour {
	public Camera targetCamera;
	[Range(0,100)]
	public int probably = 80;
	public ControlPoint q1;
	public ControlPoint q2;
	public float viewAngle = 60.0f;
	/// <summary>
	/// This is the weight step per IK call; at 0.1, a full ramp from 0 to 1 takes ten calls.
	/// </summary>
	public float speed = 1.0f / 10;

	Animator animator;
	float weight = 0;
	CameraSequencer cameraSequencer;
	int lastCurrent;
	bool enabledAim;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
		// This overwrites any camera assigned in the inspector with Camera.main.
		targetCamera = Camera.main;
		cameraSequencer = FindObjectOfType<CameraSequencer>();
		if (animator == null || targetCamera == null || cameraSequencer == null) {
			enabled = false;
			return;
		}
		lastCurrent = cameraSequencer.current;
	}

	void OnAnimatorIK(int layerIndex) {
		// If either reference is lost, it is searched again and this call is skipped, so tracking
		// resumes on a later call.
		if (targetCamera == null || cameraSequencer == null) {
			targetCamera = Camera.main;
			cameraSequencer = FindObjectOfType<CameraSequencer>();
			return;
		}
		var current = cameraSequencer.current;
		// Only in Sequence mode. On each camera cut the weight resets and, with probability
		// probably%, aiming is re-enabled.
		if (cameraSequencer.mode == CameraSequencer.CameraSequencerMode.Sequence) {
			if (lastCurrent != current) {
				weight = 0;
				enabledAim = UnityEngine.Random.Range(0, 100) < probably;
			}
			var head = animator.GetBoneTransform(HumanBodyBones.Head).position;
			var direction = animator.transform.rotation * Vector3.forward;
			var aim = (targetCamera.transform.position - head).normalized;
			// Both vectors are unit length, so the dot product is the cosine of the angle between
			// them. A camera straight ahead gives 0°, one to the side gives 90°, and only angles
			// under viewAngle count.
			var dot = Vector3.Dot(direction, aim);
			float angle = Mathf.Acos(dot) * Mathf.Rad2Deg;
			bool aimAtCamera = angle < viewAngle && enabledAim;

			float t = weight, oneMinusT = 1 - t;
			float Q1 = q1.radius * Mathf.Sin(q1.theta * Mathf.Deg2Rad);
			float Q2 = 1 - q2.radius * Mathf.Sin(q2.theta * Mathf.Deg2Rad);
			// Cubic Bezier from 0 to 1 with inner controls Q1 and Q2, halved so the weight never
			// passes 0.5. Example: Q1 0, Q2 1 and t 0.5 give 0.375 + 0.125 = 0.5, which halves to
			// 0.25.
			var lookAtWeight = 3 * Q1 * t * oneMinusT * oneMinusT + 3 * Q2 * t * t * oneMinusT + t * t * t;
			lookAtWeight *= 0.5f;
			animator.SetLookAtPosition(targetCamera.transform.position);
			animator.SetLookAtWeight(lookAtWeight);
			// The weight is computed from the value before this step, so the applied weight trails
			// the ramp by one call.
			weight = Mathf.Clamp01(weight + (!aimAtCamera ? -speed : speed));
		}

		// This is updated in every mode, so a cut made outside Sequence mode does not cause a
		// reset later.
		lastCurrent = current;
	}

	void OnDrawGizmos() {
		var animator = GetComponent<Animator>();
		if (animator == null) {
			return;
		}
		var head = animator.GetBoneTransform(HumanBodyBones.Head).position;
		Gizmos.color = Color.yellow;
		// Both gizmo rays start at the head and have unit length: yellow shows the character's
		// forward direction and red shows the direction to the main camera.
		Gizmos.DrawRay(head, transform.rotation * Vector3.forward);

		var aim = (Camera.main.transform.position - head).normalized;
		Gizmos.color = Color.red;
		Gizmos.DrawRay(head, aim);
	}
}
