/*
 * Dispatch scans the entries of the last instance to wake and skips incomplete ones. It calls
 * Method with args on the receiver of every entry whose Message matches. With no instance it does
 * nothing.
 */
using UnityEngine;

public class MessageDispatcher : MonoBehaviour
{
	public MessageDispatcherData[] messageDispatcherData;

	private static MessageDispatcher sharedInstance;

	// Use this for initialization
	void Awake()
	{
		sharedInstance = this;
	}

	public static void Dispatch(string Message, string args)
	{
		if (sharedInstance == null) {
			return;
		}

		foreach (MessageDispatcherData data in sharedInstance.messageDispatcherData) {
			if (data.Receiver == null || string.IsNullOrEmpty(data.Method) || string.IsNullOrEmpty(data.Message)) {
				continue;
			}

			if (data.Message == Message) {
				data.Receiver.SendMessage(data.Method, args);
			}
		}
	}
}
