/*
 * Blends one material of this renderer between from and to by the trigger value clamped to 0..1,
 * so a value of 1.7 gives exactly to.
 */
using UnityEngine;
[AddComponentMenu("SAKit/Triggers/Material Lerp")]
[RequireComponent (typeof(Renderer))]
public class SAMaterialLerpTrigger : SABaseTrigger {
	[HideInInspector]
	public int matIndex;
	public Material from;
	public Material to;
	Material _materialToLerp;
	
	public override void OnSATrigger(GameObject go,float value){
		if(!_materialToLerp)
	    	_materialToLerp = GetComponent<Renderer>().materials[matIndex];
		if(_materialToLerp)
			_materialToLerp.Lerp(from,to,Mathf.Clamp01(value));		
	}
}
