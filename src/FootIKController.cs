/*
 * During every IK pass, this pins both feet at full weight to world height 0, below the leftFoot
 * and rightFoot transforms, and logs the object's Y.
 */
using UnityEngine;
using Lite;

public class FootIKController : MonoBehaviour
{
	public Transform leftFoot;
	public Transform rightFoot;
	private Animator animator;

	private void Awake()
	{
		animator = GetComponent<Animator>();
	}

	private void OnAnimatorIK(int layerIndex)
	{
		Debug.Log(transform.position.y);
		Vector3 pos = leftFoot.position;
		// Only the height is replaced; X and Z follow the assigned transforms.
		pos.y = 0;
		animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1.0f);
		animator.SetIKPosition(AvatarIKGoal.LeftFoot, pos);

		pos = rightFoot.position;
		pos.y = 0;
		animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1.0f);
		animator.SetIKPosition(AvatarIKGoal.RightFoot, pos);
	}
}
