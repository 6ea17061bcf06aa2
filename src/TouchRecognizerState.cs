/// <summary>
/// A touch recogniser's state: Possible (may start; Reception is what a reset calls it), Began (running),
/// Failure (gave up until reset).
/// </summary>
public enum TouchRecognizerState
{
	Possible,
	Reception = Possible,
	Began,
	Failure,
}

/// <summary>Tries to start a recogniser this frame; t is the time since the fingers went down.</summary>
public delegate void TouchStart(TouchRecognizerBase self, float t);

/// <summary>Advances a running recogniser this frame.</summary>
public delegate void TouchUpdate(TouchRecognizerBase self, float t);
