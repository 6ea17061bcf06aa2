/*
 * Holds pinch state for TouchManager's PinchUpdate; its Reset sends Pinch End to the camera
 * sequencer only when a pinch was active.
 */
using System;

using UnityEngine;

using LobiCore;

[Serializable]
public class PinchRecognizer : TouchRecognizerBase
{
	public float distance;
	public float threshold = 0.1f;
	public float lastDistance;
	public bool isPinch;
	
	protected override void Reset()
	{
		if (isPinch)
		{
			SendMessageUtility.SafeSendMessage(manager.cameraSequencer, "Pinch", "End");
		}
		
		isPinch = false;
		lastDistance = 0;
	}
}
