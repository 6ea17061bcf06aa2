/*
 * Applies the modifier value as Animator.speed on the target GameObject, clamping negatives to
 * zero and skipping objects without an Animator.
 */
using UnityEngine;

[AddComponentMenu("SAKit/Modifiers/Animator")]
public class SAAnimatorModifier : SABaseModifier {
	
	public override void SAPerformAction (GameObject go, float value)
	{
		Animator animator = go.GetComponent<Animator>();
		if (animator != null) {
            animator.speed = Mathf.Max(value, 0);
        }
	}
}
