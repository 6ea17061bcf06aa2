using UnityEngine;

/// <summary>One route of MessageDispatcher: on Message, Method is sent to Receiver.</summary>
[System.Serializable]
public class MessageDispatcherData
{
	public string Message;
	public GameObject Receiver;
	public string Method;
}
