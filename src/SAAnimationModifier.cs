/*
 * Sets the speed of the GameObject's Animation component for its default clip to the modifier
 * value, with negatives clamped to zero.
 */
using UnityEngine;

[AddComponentMenu("SAKit/Modifiers/Animation")]
public class SAAnimationModifier : SABaseModifier
{
	public override void SAPerformAction (GameObject go, float value)
	{
		Animation animation = go.GetComponent<Animation>();
		if (animation != null) {
			animation[animation.clip.name].speed = Mathf.Max(value, 0);
		}
	}
}
