/*
 * Splits a signed speed into a ±1 sign in the danceSpeed parameter and a non-negative
 * animator.speed, and GetSpeed multiplies them back.
 */
using UnityEngine;


internal static class AnimatorUtility
{
	public static void SetSpeed(this Animator animator, float speed)
	{
		float danceSpeed = 1;
		if (speed < 0) {
			speed *= -1;
			danceSpeed = -1;
		}
        animator.SetFloat("danceSpeed", danceSpeed);
        animator.speed = speed;
	}

	public static float GetSpeed(this Animator animator)
	{
        return animator.GetFloat("danceSpeed") * animator.speed;
    }
}
