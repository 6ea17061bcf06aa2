/*
 * Keyboard controls for this object's AudioSource: Space toggles the debug-button flag, P pauses
 * or resumes, and R rewinds to the start. OnGUI lays out a column a sixth of the screen wide with
 * a spacer row, and returns early when the flag is off.
 */
using UnityEngine;

public class BGMPlayer : MonoBehaviour
{
	public bool isShowDebugButton;
	Formation dancers; 

	void Start ()
	{
		dancers = GameObject.FindObjectOfType<Formation> ();
	}
	

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Space)) {
			isShowDebugButton = !isShowDebugButton;
		}
		if (Input.GetKeyDown (KeyCode.P)) {
			if (GetComponent<AudioSource>().isPlaying) {
				GetComponent<AudioSource>().Pause ();
			} else {
				GetComponent<AudioSource>().Play ();
			}
		}
		if (Input.GetKeyDown (KeyCode.R)) {
			GetComponent<AudioSource>().time = 0;
		}
	}
	
	void OnGUI ()
	{
		float width = Screen.width / 6.0f;
		float height = Screen.height / 16.0f;
		GUILayout.BeginVertical (GUILayout.Width (width));

		// options holds a row height of a sixteenth of the screen.
		GUILayoutOption[] options = { GUILayout.Height (height) };
		GUILayout.BeginHorizontal (GUILayout.Height (height * 1.5f));
		GUILayout.Space (width);
		GUILayout.EndHorizontal ();

		if (!isShowDebugButton) {
			GUILayout.EndVertical ();
			return;
		}

		
		
		GUILayout.EndVertical ();
	}
}
