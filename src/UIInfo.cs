/*
 * Runs the information screen. Start finds ForbiddenPanel, hides it and deactivates the UIManager
 * object. The link handlers hide that panel, log, and pass a screen name to GAManager.ChangeScene;
 * FAQ also opens a browser. Close fades out and then loads the scene of the saved stage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIInfo : MonoBehaviour {
	private GameObject _FORBIDDENPANEL;
	private string _url;
	/// <summary>
	/// Set on the first close click so that later clicks cannot start a second fade and load.
	/// </summary>
	private bool closeFlag;
	
	void Start(){
	
		// Must run before forbidden_On or forbidden_Off, which use the cached panel.
		_FORBIDDENPANEL = GameObject.Find ("ForbiddenPanel");
		_FORBIDDENPANEL.SetActive(false);
		closeFlag = false;
		UIManager.sharedInstance.gameObject.SetActive(false);	// Hide UI.
	}
	// Update is called once per frame
	void Update () {
}
	public void forbidden_On(){
		_FORBIDDENPANEL.SetActive(true);
	}
	public void forbidden_Off(){
		_FORBIDDENPANEL.SetActive(false);
	}
	
	//closeボタン
	public void click_closeButton(){
		Debug.Log("!close info!");
		if(!closeFlag){
			closeFlag = true;
			StartCoroutine(eventChangeStage());
		}
	}
		private IEnumerator eventChangeStage()
	{
		// BeginFade returns how long the fade lasts, and the coroutine waits exactly that long
		// before loading.
		float fadeTime = GameObject.Find("Fade").GetComponent<Fade>().BeginFade(1);
		
		Debug.Log(fadeTime);
		yield return new WaitForSeconds(fadeTime);
		// ステージの変更
		IDictionary<string,object> stageDic = Resource00.sharedInstance.getResourceDictionary("Stage Resource", SaveData.GetStageKey());
		string sceneName = (string)JsonUtility.GetProperty(stageDic , "Scene Name");
		
		SceneUtility.LoadLevelWithGA(sceneName , "Main");
	}
	
	public void OpenBrowser(string url){
	Application.OpenURL(url);
	}
	
	//---------------------------------------離脱防止---------------------------------------//
	
	//プライバシーポリシー
	public void click_privacypolicy()
	{
		forbidden_Off();
		Debug.Log("!privacypolicy!");
            
		GAManager.ChangeScene("Information Privacy Policy");
	}
	
	//メッセージ
	public void click_message()
	{
		forbidden_Off();
		Debug.Log("!message!");
	}
	
	//基本画面
	public void click_howto()
	{
		forbidden_Off();
		Debug.Log("!howto!");
		
		GAManager.ChangeScene("Infomation Basic Op.");
	}
	
	//その他操作
	public void click_others()
	{
		forbidden_Off();
		Debug.Log("!others!");
		
		GAManager.ChangeScene("Information Other Op.");
	}
	
	//よくある質問
	public void click_FAQ()
	{
		forbidden_Off();
		Debug.Log("!FAQ!");
		GAManager.ChangeScene("Information FAQ");
		OpenBrowser("https://support.example/ja/faq/android/");
		
		
	}
	
	//権利表示
	public void click_copyright()
	{
		forbidden_Off();
		Debug.Log("!copyright!");
		GAManager.ChangeScene("Information Rights");
	}
	
	//情報画面に戻る
	public void click_backInfo()
	{
		forbidden_Off();
		Debug.Log("!backInfo!");
			
		GAManager.ChangeScene("Information Root");
	}
	#region lobiplay
	public void click_lobiPlay (UIButton sender)
	{
		// The button stays disabled from the click until 0.5 seconds after the bridge call, which
		// blocks repeated launches.
		sender.isEnabled = false;
		Debug.Log("!lobiPlay!");
		GAManager.ChangeScene("Lobi Play");
		StartCoroutine (PresentLobiPlay (sender));
	}
	
	System.Collections.IEnumerator PresentLobiPlay (UIButton sender)
	{
		// Waits one frame before calling into Java.
		yield return null;
		
		//lobiplayを起動
		PresentLobiPlay();
		yield return new WaitForSeconds (0.5f);
		sender.isEnabled = true;
	}
	
	public static void PresentLobiPlay () 
	{
		// Calls a static method on an Android Java bridge class through AndroidJavaClass.
		var unityJavaPluginClass = new AndroidJavaClass ("com.kayac.lobi.sdk.rec.unity.LobiRecBridge");
		unityJavaPluginClass.CallStatic ("openLobiPlayActivity");
	}
	#endregion
	//--------------------------------------------------------------------------------------//
}
