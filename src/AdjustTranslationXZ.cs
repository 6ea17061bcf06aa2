/*
 * Each frame, after animation, rescales the animator's root-motion step along X and Z and leaves
 * the vertical motion untouched.
 */
using UnityEngine;

public class AdjustTranslationXZ : MonoBehaviour
{
		public float scale = 1.0f;
		Animator animator;
	
		void Start ()
		{
				animator = GetComponent<Animator> ();
		}
	
		void LateUpdate ()
		{
				Vector3 deltaPosition = animator.deltaPosition;
				Vector3 transPosition = transform.position;
		
				// The step is taken out and added back scaled; e.g. deltaPosition.x 0.2 with scale
				// 1.5 gives a net shift of 0.3.
				transPosition.x = transPosition.x - deltaPosition.x + deltaPosition.x * scale;
				transPosition.z = transPosition.z - deltaPosition.z + deltaPosition.z * scale;
		
				transform.position = transPosition;
		}
	

}
