/*
 * Passes the trigger value to SAGameObjectPropertyHelper, which applies it to the chosen property
 * of the triggered object.
 */
using UnityEngine;
[AddComponentMenu("SAKit/Triggers/GameObject Property")]
public class SAGameObjectTrigger : SABaseTrigger {
	public GameObjectPropertyType propertyToModify;
	public override void OnSATrigger(GameObject go,float value){
		SAGameObjectPropertyHelper.UpdateGameObject(go,propertyToModify,value);	
	}
		
}
