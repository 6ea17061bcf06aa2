/*
 * When the object starts, this reports a change to "MainScene" to GAManager and then loads the
 * scene named in startScene.
 */
using UnityEngine;

public class Initializer : MonoBehaviour {
    public static string startScene = "equalizerW";
    public static GameObject mMainUI;
	// Use this for initialization
	void Awake () {
	
	}

	// Use this for initialization
	void Start () {
        GAManager.ChangeScene("MainScene");
        LoadLevel();
	}
	
	/// <summary>
	/// Being static, this can load startScene from anywhere; it loads by scene name and replaces
	/// the current scene.
	/// </summary>
	public static void LoadLevel() {
		Debug.Log ("Android Load level: default 'beach'");
        Application.LoadLevel(startScene);
	}
}
