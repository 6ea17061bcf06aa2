/*
 * Holds five gesture recognizers in one serializable class so they appear together.
 */
using System;

	[Serializable]
	public class TouchRecognizer
	{
		public TapSingleRecognizer tapSingleRecognizer;
		public LongPressRecognizer longPressRecognizer;
		public PanRecognizer panRecognizer;
		public SwipeRecognizer swipeRecognizer;
		public PinchRecognizer pinchRecognizer;
	}
