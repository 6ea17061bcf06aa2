/*
 * Emits particles from the triggered object's ParticleSystem, using the trigger value truncated to
 * an integer as the count.
 */
using UnityEngine;
[AddComponentMenu("SAKit/Triggers/Emit particle(Shuriken[new])")]
public class SAParticleSystemEmitTrigger : SABaseTrigger {
	
	public override void OnSATrigger (GameObject go, float value)
	{
		ParticleSystem system=go.GetComponent<ParticleSystem>();
		system.Emit((int)value);
	
	}
}
