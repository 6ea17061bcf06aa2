using UnityEngine;
[AddComponentMenu("SAKit/Triggers/Animator Transition")]
public class SAAnimatorTransitionTrigger : SABaseTrigger {
	public string parameterName;
	
	/// <summary>
	/// Feeds the trigger value into the named float parameter of the Animator; objects without an
	/// Animator are skipped.
	/// </summary>
	public override void OnSATrigger(GameObject go,float value){
		Animator animator=go.GetComponent<Animator>();
		if(animator!=null){
			animator.SetFloat(parameterName,value);
			
		}
	}
}
