using UnityEngine;

/// <summary>
/// A dancer's legacy animation that runs while its dance is paused: PauseAnimator sets isAnimation when
/// the music stops and clears it when the music plays again.
/// </summary>
public class AnimationHelper : MonoBehaviour
{
	public bool isAnimation;
	private Animation legacyAnimation;

	void Awake()
	{
		legacyAnimation = GetComponent<Animation>();
	}

	void Update()
	{
		if (legacyAnimation == null)
			return;
		if (isAnimation && !legacyAnimation.isPlaying)
			legacyAnimation.Play();
		else if (!isAnimation && legacyAnimation.isPlaying)
			legacyAnimation.Stop();
	}
}
