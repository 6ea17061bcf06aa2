/*
 * Extension method that skips a null target and sends a message that no receiver has to handle.
 */
using UnityEngine;

public static class SendMessageUtility {
    public static void SafeSendMessage(this MonoBehaviour target, string message, object param = null)
    {
        if (target == null) return;
        target.SendMessage(message, param, SendMessageOptions.DontRequireReceiver);
    }
}
