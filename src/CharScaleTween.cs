using UnityEngine;

/// <summary>
/// The "chosen" effect of a dancer banner in the menu: it springs up to clickedScale and eases back.
/// </summary>
public class CharScaleTween : MonoBehaviour
{
	public Vector3 clickedScale = new Vector3(1.2f, 1.2f, 1.2f);
	public float duration = 0.3f;
	private Vector3 originalScale = Vector3.one;

	void Awake()
	{
		originalScale = transform.localScale;
	}

	public void onClicked()
	{
		transform.localScale = Vector3.Scale(originalScale, clickedScale);
		TweenScale.Begin(gameObject, duration, originalScale);
	}
}
