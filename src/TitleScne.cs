/*
 * Runs the title sequence as a coroutine. It pauses for half a second, then waits up to two
 * seconds or until a touch or mouse press, then fades out and loads a scene. On the first launch
 * it goes to the tutorial and marks it as seen; later launches load the scene for the saved stage
 * key.
 */
using UnityEngine;
using System.Collections;

public class TitleScne : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		StartCoroutine(LoadInit());
	}
	
	/**
	* 指定した秒数待つかタッチするまで待つ
	*/
	IEnumerator WaitTouchScreenOrFrame(float waitsec)
	{
		float sec = 0.0f;
		while (true) {
			yield return null;
			sec += Time.deltaTime;
			// Input is checked before the elapsed time, so a press on the last frame also ends the
			// wait.
			if (Input.touches.Length > 0 || Input.GetMouseButton(0)) break;
			if( sec >= waitsec ) break;
		}
	}
	
	/**
	* 初期化ロード処理
	*/
	IEnumerator LoadInit()
	{
		Debug.Log("Title");
		yield return new WaitForSeconds(0.5f);
		
		yield return StartCoroutine( WaitTouchScreenOrFrame( 2.0f ) );
		
		// The value BeginFade returns is used as the wait, in seconds, before loading.
		float fadeTime = GameObject.Find("Fade").GetComponent<Fade>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);

		if( SaveData.isSawOtameshiTutorial == false )
		{
			//初回起動時はお試し用チュートリアルへ飛ぶ
			Application.LoadLevelAsync ("01Tutrial");
			// The flag is set right after the asynchronous load starts, not when it finishes.
			SaveData.isSawOtameshiTutorial = true;
		} 
		else 
		{
			string stageKey = SaveData.GetStageKey();
			string sceneName = ResourceData.GetStageSceneName(stageKey);
			SceneUtility.LoadLevelWithGA(sceneName, "Main");	
		}
	}

	// Update is called once per frame
	void Update () {
		
	}
}
