/*
 * Uses the trigger value as the Animator playback speed of the triggered object, skipping objects
 * that have no Animator.
 */
using UnityEngine;
[AddComponentMenu("SAKit/Triggers/Animator")]
public class SAAnimatorTrigger : SABaseTrigger {
	public override void OnSATrigger(GameObject go,float value){
		Animator animator=go.GetComponent<Animator>();
		if(animator!=null){
			animator.speed=value;
		}
	}
}
