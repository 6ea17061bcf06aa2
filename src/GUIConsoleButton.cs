/*
 * Draws an on-screen button that opens and closes a GUIConsole, so the console can be toggled
 * without a keyboard.
 */
using UnityEngine;

/// <summary>
/// コンソール開閉ボタン(実機でこの関数を使えるように)
/// </summary>
public class GUIConsoleButton : MonoBehaviour {

	// GUIConsoleコンポーネント
	public GUIConsole console;

	/// <summary>
	/// Position and size of the toggle button in GUI coordinates; the default is a 100×100 square
	/// at the top-left.
	/// </summary>
	[SerializeField]
	Rect _buttonRect = new Rect(0,0,100, 100);

	// Awake
	void Awake() {
		// Falls back to a GUIConsole on the same GameObject when none was assigned in the
		// inspector.
		if( console == null ) {
			console = GetComponent<GUIConsole>();
		}
	}

	/// <summary>
	/// GUIの描画
	/// → 表示ボタンが表示されます。
	/// </summary>
	void OnGUI() {
		if( console != null ) {
			// The label shows the console's current state, so it reads the opposite of what a
			// click will do.
			string text = string.Format("Console:{0}", console.isShow );
			if ( GUI.Button( _buttonRect, text ) ) {
				if ( console.isShow ) {
					console.Hide();
				} 
				else {
					console.Show();
				}
			}
		}
	}
}
