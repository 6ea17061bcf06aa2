/*
 * Draws two editor gizmos for the selected humanoid. A red sphere marks the left toe bone, and a
 * blue sphere marks the left-foot IK goal lowered by the foot's bottom height, so the two points
 * can be compared.
 */
using UnityEngine;

public class AdjustToe : MonoBehaviour
{
		Animator animator;

		void Start ()
		{
				animator = GetComponent<Animator> ();
 
		}
 
		void Update ()
		{	
 
		}

		void OnDrawGizmosSelected ()
		{
				// Outside play mode Start has not run, so the Animator is fetched here before use.
				if (!Application.isPlaying)
						animator = GetComponent<Animator> ();
				Vector3 toe = animator.GetBoneTransform (HumanBodyBones.LeftToes).position;
				Gizmos.color = Color.red; 
				Gizmos.DrawWireSphere (toe, 0.01f);

				Vector3 ikPosition = animator.GetIKPosition (AvatarIKGoal.LeftFoot);
				Quaternion ikRotation = animator.GetIKRotation (AvatarIKGoal.LeftFoot);
				// The downward offset is turned by the IK goal's rotation, so it follows the
				// foot's tilt.
				Vector3 diff = new Vector3 (0, -animator.leftFeetBottomHeight, 0);
				toe = ikPosition + ikRotation * diff;

				Gizmos.color = Color.blue; 
				Gizmos.DrawWireSphere (toe, 0.01f);
		}
}
