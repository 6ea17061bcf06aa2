/*
 * Makes the legacy ParticleEmitter of the triggered object emit once, ignoring the value and
 * skipping objects without an emitter.
 */
using UnityEngine;
[AddComponentMenu("SAKit/Triggers/Emit particle(Old Particle system)")]
public class SAParticleEmitterEmitTrigger : SABaseTrigger {
	public override void OnSATrigger (GameObject go, float value)
	{
		ParticleEmitter emitter=go.GetComponent<ParticleEmitter>();
		if(emitter){
			emitter.Emit();	
		}
		
	}
}
