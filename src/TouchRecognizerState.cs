/// <summary>
/// A touch recogniser's state: Possible (may start), Began (running), Failure (gave up until reset),
/// Reception (just reset).
/// </summary>
public enum TouchRecognizerState
{
	Possible,
	Reception,
	Began,
	Failure,
}

/// <summary>Tries to start a recogniser this frame; t is the time since the fingers went down.</summary>
public delegate void TouchStart(TouchRecognizerBase self, float t);

/// <summary>Advances a running recogniser this frame.</summary>
public delegate void TouchUpdate(TouchRecognizerBase self, float t);
