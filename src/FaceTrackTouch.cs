/*
 * During each IK pass, this hands the animator to TouchDancer.FaceTrackTouch, which applies the
 * shared touch look-at target and weight.
 */
using UnityEngine;

public class FaceTrackTouch : MonoBehaviour {
	Animator animator;

	// Use this for initialization
	void Start () {
		animator = GetComponent<Animator>();
	}

	void OnAnimatorIK(int layerIndex) {
		if (animator == null) {
			return;
		}
		TouchDancer.FaceTrackTouch(animator);
	}
}
