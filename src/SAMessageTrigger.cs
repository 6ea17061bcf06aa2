using UnityEngine;

[AddComponentMenu("SAKit/Triggers/Send message")]
public class SAMessageTrigger : SABaseTrigger {
	public GameObject objectToSend = null;
	public string message;
	
	public override void Start(){
		// Defaults the receiver to this object.
		if (objectToSend == null) {
			objectToSend =gameObject;
		}
			
	}
	
	public override void OnSATrigger(GameObject go,float value){
		if (message == null || message.Length == 0)
			return;
		// send message with parameters
		objectToSend.SendMessage(message,value,SendMessageOptions.DontRequireReceiver);
		// Also sent to the trigger's target, unless that is the receiver itself.
		if (go != objectToSend)
			go.SendMessage(message,value,SendMessageOptions.DontRequireReceiver);
		
	}
}
