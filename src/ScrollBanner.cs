/*
 * Builds a horizontally centred row of banners for picking either a dancer or a stage, and keeps
 * the selected index in step with labels, arrow buttons and UIManager. The mode comes from the
 * object's name: "Dancer_ScrollView" selects dancers, and any other name selects stages.
 * CreateTable fills bannerList and mKeyArray in the same order from Resource00Util and then calls
 * SetPage. Arrow clicks and the drag-centre callback both route through SetPage, which wraps the
 * index, updates the texts, sets widget depths and centres the chosen banner.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScrollBanner : MonoBehaviour {
	public UIRoot uiRoot;
	public GameObject bannerObj;
	/// <summary>
	/// Copied from bannerList.Count in CreateTable; SetPage wraps indices against it.
	/// </summary>
	private int bannerCount;
	/// <summary>
	/// Public, so it keeps its value across rebuilds unless CreateDancer or CreateStage finds
	/// selectKey.
	/// </summary>
	public int nowBanner;
	private List<Transform> bannerList;
	/// <summary>
	/// Resource keys in the same order as bannerList, so one index picks both the banner and its
	/// record.
	/// </summary>
	private ArrayList mKeyArray;
	private UICenterOnChild center;
	private int bannerNo;

	public GameObject stageImageSprite;
	
	//キャラ
	public string[] dancerNameList;
	public string[] genreNameList;
	public string[] stageNameList;
	public UILabel dancerNameTxt;
	public UILabel genreNameTxt;
	public UILabel stageNameTxt;
	
	public GameObject dancerNextButton;
	public GameObject dancerPrevButton;
	public GameObject stageNextButton;
	public GameObject stagePrevButton;
	
	private string mStrLang = "ja-jp";

	private void Awake(){
		bannerList = new List<Transform>();
		center = GetComponent<UICenterOnChild>();
		bannerCount = 0;
		// Centring a child by dragging reports the centred banner here.
		center.onCenter = DragBanner;
		// The template stays hidden and is only turned on while clones are made.
		bannerObj.SetActive(false);
	}

	// Use this for initialization
	void Start () {
		// A null key matches no entry, so the build keeps whatever nowBanner already holds.
		CreateTable
		(
			null
		);
	}
	
	/// <summary>
	/// Stays false for the first ten frames after start or init(), so DragBanner ignores centring
	/// callbacks while the table is still settling.
	/// </summary>
	public bool flg = false;
	private int framesSinceInit =0;

	public void init(){
		flg = false;
		framesSinceInit = 0;
	}

	// Update is called once per frame
	public void Update(){
		framesSinceInit++;

		// After init(), Updates 1 to 10 leave flg false, and the 11th sets it true.
		if(framesSinceInit>10){
			flg = true;
			return;
		}

	}
	
	//次へボタン
	public void OnClickNext(){


		int previousBanner = nowBanner;
		// The sound plays only if the index really changed: with a single banner, 0 becomes 1,
		// wraps back to 0 and stays silent.
		SetPage(++nowBanner);
		if ( previousBanner != nowBanner ) {
			UIManager.sharedInstance.PlaySelectSE();
		}
	}

	//前へボタン
	public void OnClickPrev(){
		int previousBanner = nowBanner;	
		SetPage(--nowBanner);
		if( previousBanner != nowBanner ) {
			UIManager.sharedInstance.PlaySelectSE();
		}
	}
	
	public void DragBanner(GameObject centered){
		if(!flg){
			return;
		}
		
		// Relies on the "Banner" + i naming from CreateDancer and CreateStage, so "Banner3" gives
		// 3.
		bannerNo = int.Parse(centered.name.Replace("Banner", ""));
		if (bannerNo == nowBanner){ return; }
		
		int previousBanner = nowBanner;
		SetPage(bannerNo);
		if ( previousBanner != nowBanner ) {
			UIManager.sharedInstance.PlaySelectSE();
		}
	}
	
	public void SetPage(int no){
		// Wraps around the ends: with 5 banners, 5 becomes 0 and -1 becomes 4.
		if(no >= bannerCount){
			nowBanner = 0;
		}
		else if(no < 0){
			nowBanner = bannerCount - 1;
		}
		else{
			nowBanner = no;
		}

		if (this.name != "Dancer_ScrollView"){
			
			// The arrow buttons follow the requested no, not the wrapped nowBanner.
			if(no == 0) {
				stagePrevButton.SetActive(false);
			}
			else{
					stagePrevButton.SetActive(true);
				}
				
				
			if(no == bannerCount - 1) {
				stageNextButton.SetActive(false);
			}
			else{
					stageNextButton.SetActive(true);
				}
				
				
			string stageKey = (string)mKeyArray[nowBanner];
			IDictionary<string,object> stageData =
				Resource00.sharedInstance.getResourceDictionary(Resource00Define.RESOURCE_STAGE, stageKey);
				
			// The sprite name is the stage's sub image field with "@2x" appended, the same suffix
			// the banners use.
			stageImageSprite.GetComponent<UISprite>().spriteName = 
					((string)JsonUtility.GetProperty(stageData, Resource00Define.STAGE_SELECT_IMAGE_SUB))
																								+ "@2x"; 

				stageNameTxt.text = (string)JsonUtility.GetProperty(stageData, Resource00Define.TEXT(mStrLang));
				// Publishes the index and the key to UIManager, on the instance and as a static.
				uiRoot.GetComponent<UIManager>().stageBannerNum = nowBanner;
				UIManager.stageName = (string)mKeyArray[nowBanner];
			
		}
		else{
		
		if(no == 0) {
			dancerPrevButton.SetActive(false);
		}
		else{
				dancerPrevButton.SetActive(true);
			}
			
			
		if(no == bannerCount - 1) {
			dancerNextButton.SetActive(false);
		}
		else{
				dancerNextButton.SetActive(true);
			}
			
			
		string characterKey = (string)mKeyArray[nowBanner];
		IDictionary<string,object> characterData =
			Resource00.sharedInstance.getResourceDictionary(Resource00Define.RESOURCE_CHARACTER, characterKey);
		// The genre text comes from a second lookup that uses the dance name stored on the
		// character record.
		IDictionary<string,object> danceData =
			Resource00.sharedInstance.getResourceDictionary
			(
				Resource00Define.RESOURCE_DANCE,
				(string)JsonUtility.GetProperty(characterData, Resource00Define.CHARACTER_DANCE_NAME)
			);
			
			dancerNameTxt.text = (string)JsonUtility.GetProperty(characterData, Resource00Define.TEXT(mStrLang));
			genreNameTxt.text = (string)JsonUtility.GetProperty(danceData, Resource00Define.TEXT(mStrLang));
			uiRoot.GetComponent<UIManager>().dancerBannerNum = nowBanner;
			UIManager.dancerName = (string)mKeyArray[nowBanner];
			UIManager.dancerBanner = bannerList[nowBanner].transform.gameObject;
			UIManager.sharedInstance.UpdateRentalDancerUI();
			UIManager.sharedInstance.SetExtraUI();
		}
	
		// The selected banner gets depth 10 and the others get depth 2, so it draws above its
		// neighbours.
		for (int i = 0; i < bannerList.Count; i++){
			if(nowBanner == i){
				bannerList[i].GetComponent<UIWidget>().depth = 10;
			}
			else{
				bannerList[i].GetComponent<UIWidget>().depth = 2;
			}
		}
		
		// If centring reports back through onCenter, DragBanner sees the same index and returns
		// early.
		center.CenterOn(bannerList[nowBanner].transform);
	}
		
		//呼び出し元がはっきりしない場合、正しく動作しないので注意。
	// UIで使用するのには問題ないが、汎用的に使用したい場合は、修正の必要あり。
	public string GetSelectedKey()
	{
		// Null until a table has been built.
		if(mKeyArray == null)	return null;
			
		return (string)mKeyArray[nowBanner];
	}

	//テーブル作成
	public void CreateTable(string selectKey){
		if(this.name == "Dancer_ScrollView"){
			CreateDancer(selectKey);
		}else{
			CreateStage(selectKey);
		}
		bannerCount = bannerList.Count;
		for (int i = 0; i < bannerList.Count; i++){
			if(nowBanner == i){
				bannerList[i].GetComponent<UIWidget>().depth = 10;
			}
			else{
				bannerList[i].GetComponent<UIWidget>().depth = 2;
			}
		}
		GetComponent<UIGrid>().Reposition();
		Vector3 pos = transform.localPosition;
		UIGrid grid = GetComponent<UIGrid>();
		// Shifts the row so the selected cell sits at the origin: cellWidth 400 and nowBanner 2
		// give x = -800.
		pos.x = -grid.cellWidth*nowBanner;
		transform.localPosition = pos;
		SetPage(nowBanner);
		
		// Hides the template again after CreateDancer or CreateStage turned it on.
		bannerObj.SetActive(false);
	}
	
	//キャラテーブル作成
	public void CreateDancer(string selectKey){
		bannerList.Clear();
		
		gameObject.DeleteAllChild ();
		
		ArrayList charKeyArray;
		charKeyArray = Resource00Util.CreateCharacterSelectArray();
		mKeyArray = charKeyArray;
				
		// Turned on so the clones start out active.
		bannerObj.SetActive(true);
		for (int i = 0; i < charKeyArray.Count; i++){
			string charKey = (string)charKeyArray[i];
			// A matching key moves the selection to that banner's index.
			if (charKey == selectKey) { nowBanner = i; }
			
			GameObject itemObj = GameObject.Instantiate(bannerObj) as GameObject;
			IDictionary<string,object> charData =
				Resource00.sharedInstance.getResourceDictionary(Resource00Define.RESOURCE_CHARACTER, charKey);
			
			itemObj.transform.parent = transform;
			itemObj.transform.localScale = Vector3.one;
			
			UISprite sp = itemObj.GetComponent("UISprite") as UISprite;
			// Anchors every clone's sprite to this container.
			sp.topAnchor.target = transform;
			sp.bottomAnchor.target = transform;
			sp.leftAnchor.target = transform;
			sp.rightAnchor.target = transform;
			
			itemObj.GetComponent<UISprite>().spriteName = (string)JsonUtility.GetProperty(charData, Resource00Define.CHARACTER_SELECT_IMAGE) + "@2x";
		
			// DragBanner parses this name back into the index.
			itemObj.name = "Banner" + i;
			
			bannerList.Add(itemObj.transform);
		}
	}
	
	//ステージテーブル作成
	public void CreateStage(string selectKey){
		// Mirrors CreateDancer, using stage keys and the stage select image instead.
		bannerList.Clear();
		
		gameObject.DeleteAllChild ();
		
		ArrayList stageKeyArray;
		stageKeyArray = Resource00Util.CreateStageSelectArray();
		mKeyArray = stageKeyArray;
		
		bannerObj.SetActive(true);
		for (int i = 0; i < stageKeyArray.Count; i++){
			string stageKey = (string)stageKeyArray[i];
			if (stageKey == selectKey) { nowBanner = i; }
					
			GameObject itemObj = GameObject.Instantiate(bannerObj) as GameObject;
			IDictionary<string,object> stageData =
				Resource00.sharedInstance.getResourceDictionary(Resource00Define.RESOURCE_STAGE, stageKey);
			
			itemObj.transform.parent = transform;
			itemObj.transform.localScale = Vector3.one;
			
			UISprite sp = itemObj.GetComponent("UISprite") as UISprite;
			sp.topAnchor.target = transform;
			sp.bottomAnchor.target = transform;
			sp.leftAnchor.target = transform;
			sp.rightAnchor.target = transform;
			
			itemObj.GetComponent<UISprite>().spriteName = (string)JsonUtility.GetProperty(stageData, Resource00Define.STAGE_SELECT_IMAGE) + "@2x";
		
			itemObj.name = "Banner" + i;
			
			bannerList.Add(itemObj.transform);
		}
	}
	
	/// <summary>
	/// Shows the rental-dancer UI for nowDancer when RentalDancerManager reports it as a rental
	/// dancer, and hides that UI otherwise.
	/// </summary>
	private void AnimRentalDancerUI(string nowDancer, string preDancer)
	{
		
		if(RentalDancerManager.sharedInstance.isRentalDancer(nowDancer))
		{
			Debug.Log("RentalDancer Appear");
			
			//Appear
			UIManager.sharedInstance.ShowRentalDanceUI(nowDancer);
		}
		else
		{
			Debug.Log("RentalDancer Hide");
			//Hide
			UIManager.sharedInstance.HideRentalDanceUI(true);
		}
	}
	
}
