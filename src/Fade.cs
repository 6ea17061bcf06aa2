using UnityEngine;

/// <summary>
/// A full-screen black cover on the object named "Fade": BeginFade(1) darkens the screen, BeginFade(-1)
/// clears it, each over 1/fadeSpeed seconds.
/// </summary>
public class Fade : MonoBehaviour
{
	public Texture2D fadeTexture;
	public float fadeSpeed = 2.0f;
	public int drawDepth = -1000;
	public float alpha = 0.0f;
	private int fadeDir = 0;

	/// <summary>Starts a fade (1 = to black, -1 = from black) and returns how long it takes in seconds.</summary>
	public float BeginFade(int direction)
	{
		fadeDir = direction;
		return 1.0f / fadeSpeed;
	}

	void Update()
	{
		if (fadeDir == 0)
			return;
		alpha = Mathf.Clamp01(alpha + fadeDir * fadeSpeed * Time.deltaTime);
		if (alpha <= 0.0f || alpha >= 1.0f)
			fadeDir = 0;
	}

	void OnGUI()
	{
		if (alpha <= 0.0f)
			return;
		if (fadeTexture == null)
			fadeTexture = Texture2D.blackTexture;
		GUI.color = new Color(0.0f, 0.0f, 0.0f, alpha);
		GUI.depth = drawDepth;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
		GUI.color = Color.white;
	}
}
