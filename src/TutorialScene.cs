using UnityEngine;
using System.Collections;

public class TutorialScene : MonoBehaviour {

	GameObject[] images;
	public int IMAGENUM = 3;
	public float fadeDuration = 0.5f;		// フェードの時間
	public float denyTime = 0.1f;

	// Use this for initialization
	void Start () {
		// Expects scene objects named Sprite_0 up to Sprite_(IMAGENUM-1); any missing one is left
		// as null.
		images = new GameObject[IMAGENUM];
		for (int i = 0; i < IMAGENUM; i++)
		{
			images[i] = GameObject.Find("Sprite_"+i);
			
		}
		StartCoroutine(LoadInit());
	}

	/**
	* 画面をタッチするまで待つ
	*/
	IEnumerator WaitTouchScreen() {
		while (true) {
			yield return null;
			
			if (Input.touches.Length > 0 || Input.GetMouseButton(0)) break;
		}
	}
		
	/**
	* 指定されたページ以外は非表示にする
	*/
	void ChangePage( int pageNo )
	{
		for (int i = 0; i < IMAGENUM; i++)
		{
			// Assumes every images entry was found; a null entry throws here.
			if (i == pageNo) images[i].SetActive(true);
			else images[i].SetActive(false);
		}
	}

	/**
	* 各画像をタッチ時にフェードアウトする
	**/
	IEnumerator LoadInit() {
		
		Debug.Log("start load init");
		yield return new WaitForSeconds(0.5f);

		for( int i = 0; i < IMAGENUM; i++ )
		{
			// Only a touch that has just begun, or the mouse's down event, turns a page, so a held
			// touch passes one page.
			while( (Input.touchCount <= 0 || Input.GetTouch(0).phase != TouchPhase.Began) && Input.GetMouseButtonDown(0) == false ) {
				yield return null;
			}
			TweenAlpha.Begin( images[i], fadeDuration, 0.0f);	
			// The short wait keeps one tap from dismissing more than one image.
			yield return new WaitForSeconds( denyTime );	
		}
		
		GameObject fade = GameObject.Find("Fade");
		// Without a Fade object the sequence stops and no scene is loaded.
		if (fade == null) {
			yield break;
		}
		
		float fadeTime = fade.GetComponent<Fade>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		
		string stageKey = SaveData.GetStageKey();
		string sceneName = ResourceData.GetStageSceneName(stageKey);

		SceneUtility.LoadLevelWithGA(sceneName, "Main");
	}

	// Update is called once per frame
	void Update () {
		
	}
}
