/*
 * Holds the settings and state that TouchManager's SwipeUpdate reads; a finished swipe runs one of
 * the four direction delegate lists, and Reset clears only isSwipe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SwipeRecognizer : TouchRecognizerBase
{
	public bool isSwipe;
	public Vector2 startPosition;
	public float distance = 5;
	public float rate = 0.2f;

	public List<EventDelegate> onSwipeUp = new List<EventDelegate>();
	public List<EventDelegate> onSwipeDown = new List<EventDelegate>();
	public List<EventDelegate> onSwipeLeft = new List<EventDelegate>();
	public List<EventDelegate> onSwipeRight = new List<EventDelegate>();
	
	protected override void Reset()
	{
		isSwipe = false;
	}
}
