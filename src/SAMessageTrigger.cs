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
		// Sent to both objects, so when they are the same one it receives the message twice.
		go.SendMessage(message,value,SendMessageOptions.DontRequireReceiver);
		
	}
}
