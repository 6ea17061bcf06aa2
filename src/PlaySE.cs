/*
 * Forwards a sound-effect ID to the SEManager instance by message.
 */
using UnityEngine;

public class PlaySE : MonoBehaviour
{
	private void Play(SEManager.SEID seid)
	{
		SEManager.sharedInstance.SendMessage("Play", seid);
	}
}
