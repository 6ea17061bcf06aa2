/*
 * Keeps both hands from sinking below world height thickness. During each IK pass, a hand at or
 * below that height gets a full-weight IK target raised to it; a hand above it gets weight 0,
 * which releases IK.
 */
using UnityEngine;
using Lite;

public class HandIKController : MonoBehaviour
{
	public float thickness;
	private Animator animator;

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}

	private void OnAnimatorIK(int layerIndex)
	{
		Vector3 pos = animator.GetBoneTransform(HumanBodyBones.LeftHand).position;
		// Example: with thickness 0.05, a hand at Y 0.02 is moved to 0.05 with its X and Z kept.
		if (pos.y <= thickness) {
			pos.y = thickness;
			animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1.0f);
			animator.SetIKPosition(AvatarIKGoal.LeftHand, pos);
		} else {
			animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0.0f);
		}
		pos = animator.GetBoneTransform(HumanBodyBones.RightHand).position;
		if (pos.y <= thickness) {
			pos.y = thickness;
			animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1.0f);
			animator.SetIKPosition(AvatarIKGoal.RightHand, pos);
		} else {
			animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0.0f);
		}
	}
}
