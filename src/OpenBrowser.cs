using UnityEngine;

public class OpenBrowser : MonoBehaviour {
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

	/// <summary>
	/// Opens in the platform's default browser; called from a button's click event.
	/// </summary>
	public void click_href(){
		Application.OpenURL("https://www.game-site.example/"); 
	}
}
