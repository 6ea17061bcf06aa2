/*
 * Hands the trigger value to SALightPropertyHelper to set the chosen property on the Light of the
 * triggered object; objects without a Light are skipped.
 */
using UnityEngine;
[AddComponentMenu("SAKit/Triggers/Light Property")]
[RequireComponent (typeof(Light))]
public class SALightTrigger : SABaseTrigger {
	public LightPropertyType propertyToModify;
	public override void OnSATrigger(GameObject go,float value){
		Light currentLight=go.GetComponent<Light>();
		if(null != currentLight){
			SALightPropertyHelper.UpdateLight(currentLight,propertyToModify,value);	
		}
	}
	
}
