/*
 * Generates test log traffic from four buttons stacked down the right edge of the screen, one for
 * each Unity log level.
 */
using UnityEngine;

public class GUIConsoleTest : MonoBehaviour {

	/// <summary>
	/// Shared across all four buttons, so consecutive messages get increasing numbers whichever
	/// level is pressed.
	/// </summary>
	int _debugCount = 0;
	
	void OnGUI() {
		
		if ( GUI.Button( new Rect( Screen.width-100, 0, 100, 100 ), "Log" ) ) {
			Debug.Log( "Log:" + _debugCount );
			_debugCount ++;
		}
		if ( GUI.Button( new Rect( Screen.width-100, 100, 100, 100 ), "Warning" ) ) {
			Debug.LogWarning( "Log:" + _debugCount );
			_debugCount ++;
		}
		if ( GUI.Button( new Rect( Screen.width-100, 200, 100, 100 ), "Error" ) ) {
			Debug.LogError( "Log:" + _debugCount );
			_debugCount ++;
		}
		if ( GUI.Button( new Rect( Screen.width-100, 300, 100, 100 ), "Exception" ) ) {
			// This message carries no counter, but the counter still advances so the next numbered
			// message skips a value.
			Debug.LogException( new System.Exception() );
			_debugCount ++;
		}
	}
}
