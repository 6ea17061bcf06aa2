/*
 * Runs a single persistent NGUI interface root that is built from a Resources prefab on first
 * access and kept across scene loads. Setup resolves scene objects by name into the public fields,
 * and Start then relies on those fields, so Setup has to run first. Update does a one-time layout,
 * waits out screen-size changes while the settings menu is open, and mirrors PlayManager's playing
 * state on the play and stop buttons. Button handlers start coroutines for screenshot sharing,
 * video capture, stage changes, music lists and reward playback. _FORBIDDENPANEL blocks taps
 * during several of them, and hideGroup lets capture states fade the controls out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {
	/// <summary>
	/// Cached instance for sharedInstance; it stays null until the first access creates the root.
	/// </summary>
	private static UIManager mInstance;
	private GameObject mLobiRecScene;
	/// <summary>
	/// Found lazily and cached. On the first successful lookup the object is sent
	/// SetReleaseCallback with this GameObject, so it can later clear the cache through
	/// ReleaseLobiRecScene. While nothing matches, every access repeats the camera search and
	/// returns null.
	/// </summary>
	private GameObject lobiRecScene {
		get {
			if (mLobiRecScene == null) {
				mLobiRecScene = GetLobiRecScene();
				if (mLobiRecScene != null) {
					mLobiRecScene.SendMessage("SetReleaseCallback", this.gameObject);
					Debug.Log("******************************** <<< SetReleaseCallback >>>");
				}
			}
			return mLobiRecScene; 
		}
	}

	/// <summary>
	/// Matches components by their type name string, so this class needs no compile-time reference
	/// to that component type. Returns the first match across all cameras, in the order
	/// FindObjectsOfType yields them, or null if no camera carries one.
	/// </summary>
	private GameObject GetLobiRecScene() {
		var cameras = FindObjectsOfType<Camera>();
		foreach (var cam in cameras) {
			var components = cam.GetComponents<Component>();
			foreach (var component in components) {
				if (component.GetType().Name == "LobiRecScene") {
					return component.gameObject;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Clearing the cache makes the next lobiRecScene access search the cameras again and register
	/// the release callback again.
	/// </summary>
	private void ReleaseLobiRecScene() {
		Debug.Log("******************************** <<< ReleaseLobiRecScene >>>");
		mLobiRecScene = null;
	}
	
	// ***************************************
	// Accesser
	public static UIManager sharedInstance {
		// On first access this instantiates the "UI Root" prefab and marks it DontDestroyOnLoad so
		// it survives scene changes. It then moves the root to y = -100 and renames it, because
		// Instantiate appends "(Clone)" and lookups by the plain name would otherwise miss it. The
		// UIManager component on that root becomes the cached instance.
		get {
			if(mInstance == null) {
				var original = Resources.Load("UI Root") as GameObject;
				var root = Instantiate(original) as GameObject;
				DontDestroyOnLoad(root);

				root.transform.position = new Vector3(0.0f, -100.0f, 0.0f);
				root.name = "UI Root";

				mInstance = root.GetComponent<UIManager>();	
			}
			return mInstance; 
		}
	}
	
	// ***************************************
	// UIObject
	public GameObject _DANCERSCROLLVIEW = null;
	public GameObject _STAGESCROLLVIEW = null;
	public GameObject _MENUTABLE = null;
	public GameObject _MENUTABLE_extention = null;
	public GameObject _STATUS_TXT_Spr = null;
	public GameObject _MIYACHAN_Copyright_Label = null;
	public GameObject _RENTALTIME_LABEL = null;
	public GameObject _RENTALTIMEDURING_LABEL = null;
	private static int MUSICPANEL_MAX = 500;
	/// <summary>
	/// Object name given to the panel built by CreateMusicPanelAyumingo, distinct from the numbered
	/// "MusicPanel_" names that CreateMusicPanel assigns.
	/// </summary>
	private static string MUSICPANEL_AYUMINGO = "MusicPanel_Ayumingo";

	// ***************************************
	// UIMusicSelect
	public GameObject _SELECTTABLE = null;
	public GameObject _PLAYLISTPANEL = null;
	public GameObject _PLAYLISTPANEL01 = null;
	public GameObject _PLAYLISTPANEL02 = null;
	// ***************************************
	// MusicType
	public enum MusicType {
		BASIC = 0,
		QUERY,
		PLAYLISTS,
	};
	// ***************************************
	// MusicType
	private ArrayList mMusicArray;
	private ArrayList mMusicArrayQuery;
	/// <summary>
	/// Current music tab. Start sets it to QUERY, and ChangeMusicPanelList ignores a request for
	/// the tab that is already current.
	/// </summary>
	private MusicType mMusicType;
	/// <summary>
	/// Handle of the running eventPlayMusic, kept so that a new selection stops the previous load
	/// or playback start before beginning another.
	/// </summary>
	private Coroutine mCrtPlayMusic;
	
	// ***************************************
	// UIPanel
	public GameObject _FORBIDDENPANEL = null;
	public GameObject _INDICATORPANEL = null;
	public GameObject _VIDEOBTN = null;
	public GameObject _INFOBTN = null;
	public GameObject _MENUBTN = null;
	public GameObject _TOP0;
	public GameObject _TOP1;
	public GameObject _TOP1POS;
	public GameObject _TOP2;
	public GameObject _TOP2POS;
	
	// ***************************************
	// UIButtton Panel
	public GameObject _SHAREBTN = null;
	public GameObject _SELECTBTN = null;
	public GameObject _PLAYBTN = null;
	public GameObject _STOPBTN = null;
	public GameObject _RECPLAYBTN = null;
	public GameObject _RECSTOPBTN = null;

	public GameObject _RECRING = null;
	public UILabel _RECTIMERLABEL = null;
	/// <summary>
	/// Seconds of capture before recStopByTimer ends recording on its own; the countdown starts
	/// half a second above this value.
	/// </summary>
	public float recTime = 15.0f;
	private bool recStart = false;	// 録画終了が押下されたら止める
	/// <summary>
	/// Remaining countdown in seconds, shown on _RECTIMERLABEL and reset to 0 when the timer loop
	/// ends.
	/// </summary>
	private float recTimer = 0.0f;
	/// <summary>
	/// True only while recStopButton runs its stop-and-post sequence, during which
	/// click_RecPlayButton ignores taps.
	/// </summary>
	private bool isRecBusy = false;
	
	// ***************************************
	// UIRentalDancerTimer_Panel
	public GameObject _PANELSOCIAL = null;
	public GameObject _RENTALTIMER = null;
	public UILabel _RENTALTIMER_LABEL = null;
	public Transform _RENTALTIMER_SHOW = null;
	public Transform _RENTALTIMER_HIDE = null;
	
	// ***************************************
	// UILogoPanel
	public GameObject _LOGO_COLOR = null;
	public GameObject _MUSIC_INFORMATION = null;
	public Transform _MUSIC_INFORMATION_a_pos = null;
	public Transform _MUSIC_INFORMATION_b_pos = null;
	public UITexture _ARTWORK_TEXTURE = null;
	public UILabel _MUSICINFO_LABEL = null;
	/// <summary>
	/// Built by SetupLogoWorkData. Group 0 holds the main buttons and the rental timer banner, and
	/// group 1 holds the two record buttons. show_LogoGroup0 and hide_LogoGroup0 touch group 0
	/// only, so the record buttons stay usable while capturing.
	/// </summary>
	public LogoWorkData[] hideGroup;

	// ***************************************
	// UIDialogPanel
	public GameObject _DialogWindow = null;
	public UIButton _ButtonYes = null;
	public UIButton _ButtonNo = null;
	/// <summary>
	/// Callback for the yes/no dialog. Each ShowRentalDancerSelectDialog call replaces it, and the
	/// yes and no handlers call it with true or false. Only the latest caller is answered.
	/// </summary>
	private System.Action<bool> funcDialogSelected = null;
	public GameObject _DialogSubWindow = null;
	public UIButton _ButtonClose = null;
	/// <summary>
	/// Callback for the single-button dialog; ShowRentalDancerSubmitDialog replaces it and
	/// eventDelegetOnClickSubmit calls it with true.
	/// </summary>
	private System.Action<bool> funcDialogSubmited = null;
	public System.Action<bool> FuncDialogSelected {
		set { funcDialogSelected = value; }
	}	
	public System.Action<bool> FuncDialogSubmited {
		set { funcDialogSubmited = value; }
	}	
	/// <summary>
	/// Buttons get a sprite and a collider but no label, so show_Logo fades their sprite and also
	/// turns off their touch handling.
	/// </summary>
	private void SetupLogoWorkDataButtons(ref List<LogoWorkData> list, GameObject[] buttons, int group) {
		foreach (var button in buttons) {
			LogoWorkData data = new LogoWorkData();
			data.sprite = button.GetComponentInChildren<UISprite>();
			data.label = null;
			data.collider = button.GetComponentInChildren<Collider>();
			data.group = group;
			list.Add (data);
		}	
	}
	
	/// <summary>
	/// Banners get a sprite and a label but no collider, so the logo states fade them without
	/// changing any input handling.
	/// </summary>
	private void SetupLogoWorkDataBanners(ref List<LogoWorkData> list, GameObject[] banners, int group) {
		foreach (var banner in banners) {
			LogoWorkData data = new LogoWorkData();
			data.sprite = banner.GetComponentInChildren<UISprite>();
			data.label = banner.GetComponentInChildren<UILabel>();
			data.collider = null;
			data.group = group;
			list.Add (data);
		}		
	}
	
	/// <summary>
	/// Reads the button fields, so it has to run after Setup has assigned them, which is why Setup
	/// calls it last. The array order puts the group 0 buttons first, then the group 1 buttons,
	/// then the banner.
	/// </summary>
	private void SetupLogoWorkData() {
		GameObject[] group0buttons = { _VIDEOBTN, _INFOBTN, _MENUBTN, _SHAREBTN, _SELECTBTN, _PLAYBTN, _STOPBTN };
		GameObject[] group1buttons = { _RECPLAYBTN, _RECSTOPBTN };
		GameObject[] banners = { _RENTALTIMER };
		var list = new List<LogoWorkData>();

		SetupLogoWorkDataButtons(ref list, group0buttons, 0);
		SetupLogoWorkDataButtons(ref list, group1buttons, 1);
		SetupLogoWorkDataBanners(ref list, banners, 0);
		
		hideGroup = list.ToArray();
	}

	/// <summary>
	/// Mixes three lookups. GameObject.Find searches every active object in the loaded scenes by
	/// name. transform.Find resolves a path under this root and also reaches inactive children.
	/// FindDeep is used for the remaining objects. A path that transform.Find cannot resolve
	/// returns null, so the .gameObject access after it throws.
	/// </summary>
	public void Setup() {
		_DANCERSCROLLVIEW = GameObject.Find("Dancer_ScrollView");
		_STAGESCROLLVIEW = GameObject.Find("Stage_ScrollView");
		_MENUTABLE = GameObject.Find("Menu_Table");
		_MENUTABLE_extention = GameObject.Find("Menu_Extension_Panel");
		_STATUS_TXT_Spr = GameObject.Find("Status_txt_spr");
		_MIYACHAN_Copyright_Label = GameObject.Find("MIYACHAN_Copyright_Label");
		_RENTALTIME_LABEL = GameObject.Find("RentalTime_Label");
		_RENTALTIMEDURING_LABEL = gameObject.FindDeep("RentalTimeDuring_Label").gameObject;
		
		_SELECTTABLE = GameObject.Find("Select_Table");
		_PLAYLISTPANEL = GameObject.Find("PlaylistPanel");
		_PLAYLISTPANEL01 = GameObject.Find("PlaylistPanel01");
		_PLAYLISTPANEL02 = GameObject.Find("PlaylistPanel02");

		_INDICATORPANEL = gameObject.FindDeep("Loading_Window").gameObject;
		
		_VIDEOBTN = GameObject.Find("PLAY_VIDEO_btn");
		_INFOBTN = GameObject.Find("PLAY_INFO_btn");
		_MENUBTN = GameObject.Find("BT_MENU_btn");
		
		_TOP0 = GameObject.Find("Top_0");
		_TOP1 = GameObject.Find("Top_1");
		_TOP1POS = GameObject.Find("Top_1pos");
		_TOP2 = GameObject.Find("Top_2");
		_TOP2POS = GameObject.Find("Top_2pos");

		_SHAREBTN = transform.Find("Main_Panel/PLAY_SHARE_btn").gameObject;
		_SELECTBTN = transform.Find("Main_Panel/PLAY_SELECT_btn").gameObject;
		_PLAYBTN = gameObject.FindDeep("PLAY_PLAY_btn");
		_STOPBTN = gameObject.FindDeep("PLAY_STOP_btn");
		_RECPLAYBTN = transform.Find("Main_Panel/REC_PLAY_btn").gameObject;
		_RECSTOPBTN = transform.Find("Main_Panel/REC_STOP_btn").gameObject;
		_RECRING = transform.Find("Main_Panel/REC_STOP_btn/REC_RING").gameObject;
		_RECTIMERLABEL = transform.Find("Main_Panel/REC_TIMER_label").GetComponent<UILabel>();
		
		_PANELSOCIAL = gameObject.FindDeep("UISNSPhoto");
		_RENTALTIMER = GameObject.Find("RENTAL_TIMER");
		// The label comes from RENTAL_TIMER's children, so the line above must have found that
		// object first.
		_RENTALTIMER_LABEL = _RENTALTIMER.GetComponentInChildren<UILabel>();
		_RENTALTIMER_SHOW = transform.Find("Main_Panel/RENTAL_TIMER_on_pos");
		_RENTALTIMER_HIDE = transform.Find("Main_Panel/RENTAL_TIMER_off_pos");

		_LOGO_COLOR = transform.Find("Main_Panel/LOGO_COLOR").gameObject;
		// Must stay after every button and banner assignment above, because SetupLogoWorkData
		// copies components out of those fields.
		SetupLogoWorkData();

		_DialogWindow = transform.FindDeep("Generic_Window").gameObject;
		_ButtonYes = transform.FindDeep("positive_button").gameObject.GetComponent<UIButton>();
		_ButtonNo = transform.FindDeep("negative_button").gameObject.GetComponent<UIButton>();
		_DialogSubWindow = transform.FindDeep("Generic_SubWindow").gameObject;
		_ButtonClose = transform.FindDeep("ok_button").gameObject.GetComponent<UIButton>();
	}

	/// <summary>
	/// True while the settings menu is open. It gates the resize handling and the per-frame rental
	/// info, and it makes click_MenuButton refuse a second open.
	/// </summary>
	private bool openMenu_flag = false;
	private bool videoCam_flag = false;
	/// <summary>
	/// Tracks which rental timer tween was last started, so repeated show or hide calls do not
	/// restart the same 0.6-second move.
	/// </summary>
	private bool showRentalTimer = false;
	
	// ***************************************
	// Event
	private float screenWidth = Screen.width;
	private float screenHeight = Screen.height;
	private bool orientationChanged_flg = false;
	/// <summary>
	/// Frames counted since the last detected size change; it is reset to 0 once the scroll views
	/// are rebuilt.
	/// </summary>
	private int interval = 0;
	
	// ***************************************
	public int dancerBannerNum = 0;
	public int stageBannerNum = 1;
	/// <summary>
	/// Snapshots of the current dancer and stage keys, taken when the menu opens and passed to
	/// ScrollBanner.CreateTable.
	/// </summary>
	public static string dancerName;
	public static string stageName;
	public static GameObject dancerBanner = null;

	// ***************************************
	private bool init_flg = false;
	/// <summary>
	/// Makes firstOpen play the menu fade-in once, even though firstOpen itself can run many times.
	/// </summary>
	private bool firstOpen_flg = false;
	private string strId;
	
	// ***************************************	
	public AudioClip mAutioClipSelect = null;
	public AudioClip mAutioClipAdbance = null;
	
	// Awake ***************************************
	private static System.Net.Security.RemoteCertificateValidationCallback certificateCallback;
	/// <summary>
	/// The callback accepts a server certificate when the policy error value is None and rejects it
	/// otherwise. Because ServicePointManager is process-wide, the callback applies to every later
	/// HTTPS request made through System.Net, not just to this class.
	/// </summary>
	private void Awake() {
		if(certificateCallback == null) {
			certificateCallback = (sender, certificate, chain, sslPolicyErrors) => { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };
		}
		System.Net.ServicePointManager.ServerCertificateValidationCallback = certificateCallback;
		CapturedInfo.CheckAndInitialize();
	}

	// Start ***************************************
	public void Start() {
		// >>>>>>>>>>>>>>>>>>>>
		// ロゴ非表示
		_MIYACHAN_Copyright_Label.SetActive(false);
		// The photo panel starts hidden; eventPhotoButton shows it only for the preview after a
		// capture.
		_PANELSOCIAL.SetActive(false);
		
		// >>>>>>>>>>>>>>>>>>>>
		// ボタン操作抑制
		forbidden_Off();

		// >>>>>>>>>>>>>>>>>>>>
		// SE効果設定
		mAutioClipSelect = gameObject.FindDeep("Dancer_Pre_btn").GetComponent<UIPlaySound>().audioClip;
		// Both clips are taken from the UIPlaySound components of two buttons, so PlaySelectSE and
		// PlayDecideSE play the same sounds those buttons use.
		mAutioClipAdbance = gameObject.FindDeep("BT_MENU_btn").GetComponent<UIPlaySound>().audioClip;
		
		// >>>>>>>>>>>>>>>>>>>>
		// Music一覧 タブ種別設定
		mMusicType = MusicType.QUERY;

		// >>>>>>>>>>>>>>>>>>>>
		// UIDialog設定
		_ButtonYes.onClick.Add(new EventDelegate(eventDelegetOnClickYes));
		_ButtonNo.onClick.Add(new EventDelegate(eventDelegetOnClickNo));
		_ButtonClose.onClick.Add(new EventDelegate(eventDelegetOnClickSubmit));

		// >>>>>>>>>>>>>>>>>>>>
		// UILogo/Debug
		string information;
		Texture2D artwork;
		// Shows the currently selected music's title, artist and artwork at startup, using the
		// same path SetAndPlayMusicDict takes after a selection.
		GetMusicInformation(out information, out artwork);
		SetMusicInformation(information, artwork);
	}

	public void Update() {
		// >>>>>>>>>>>>>>>>>>>>
		// 起動時 UI 状態設定
		if( !init_flg ) {
			// The menu and select tables start hidden; click_MenuButton and the select tween later
			// bring them back.
			_MENUTABLE.SetActive(false);
			_SELECTTABLE.SetActive(false);
			
			// >>>>>>>>>>>>>>>>>>>>
			// 起動時 シーン背景設定			
			_DANCERSCROLLVIEW.transform.localPosition = new Vector3(0.0f, 10000.0f, 0.0f);
			// The stage view starts at the origin, and the next steps replace only the x
			// coordinates, so the dancer view keeps its y offset.
			_STAGESCROLLVIEW.transform.localPosition = Vector3.zero;

			var dancerPos = _DANCERSCROLLVIEW.transform.localPosition;
			var dancerGrid = _DANCERSCROLLVIEW.GetComponent<UIGrid>();
			// Shifting left by index times cell width brings banner n to x = 0. For example,
			// cellWidth 200 gives x = 0 for dancerBannerNum 0 and x = -200 for stageBannerNum 1.
			dancerPos.x = -dancerGrid.cellWidth * dancerBannerNum;
			_DANCERSCROLLVIEW.transform.localPosition = dancerPos;
			
			var stagePos = _STAGESCROLLVIEW.transform.localPosition;
			var stageGrid = _STAGESCROLLVIEW.GetComponent<UIGrid>();
			stagePos.x = -stageGrid.cellWidth * stageBannerNum;
			_STAGESCROLLVIEW.transform.localPosition = stagePos;
			
			init_flg = true;
		}
		
		// 画面向き変更検出
		onChangeOrientation();
		
		// >>>>>>>>>>>>>>>>>>>>
		// UI表示更新（PLAYボタン）
		if( PlayManager.sharedInstance != null ) {
			// The play and stop buttons are swapped every frame from PlayManager.isPlaying, so the
			// click handlers never toggle them directly and external pauses also show up.
			if(!PlayManager.sharedInstance.isPlaying ) {
				_PLAYBTN.SetActive(true);
				_STOPBTN.SetActive(false);
			}else {
				_PLAYBTN.SetActive(false);
				_STOPBTN.SetActive(true);			
			}
		}
		
		// >>>>>>>>>>>>>>>>>>>>
		// UIUpdate
		UpdateRentalDancerInfo();
	}

	// ***************************************
	// onChangeOrientation
	private void onChangeOrientation() {
		// Runs only while the menu is open. On a size change both scroll panels are disabled, and
		// they are re-enabled and their grids repositioned after the counter passes 60. Traced:
		// the change frame raises interval to 1, and the 62nd call, with interval at 61, does the
		// reposition. Further size changes during the wait do not reset the counter.
		if(openMenu_flag) {
			if(screenWidth != Screen.width || screenHeight != Screen.height) {
				screenWidth = Screen.width;
				screenHeight = Screen.height;
				orientationChanged_flg = true;
				_DANCERSCROLLVIEW.GetComponent<UIPanel>().enabled = false;
				_STAGESCROLLVIEW.GetComponent<UIPanel>().enabled = false;
			}
	
			if(orientationChanged_flg) {
				if(interval > 60) {
					Debug.Log ("Change");
					_DANCERSCROLLVIEW.GetComponent<UIPanel>().enabled = true;
					_STAGESCROLLVIEW.GetComponent<UIPanel>().enabled = true;
					_DANCERSCROLLVIEW.GetComponent<UIGrid>().Reposition();
					_STAGESCROLLVIEW.GetComponent<UIGrid>().Reposition();
					orientationChanged_flg = false;
					interval = 0;
				}else {
					interval++;
				}
			}
		}
	}
	
	// ***************************************
	// backToVideoCameraButton
	private void OnShowButtonBackToSequenceCamera() {
		// Each tween moves a button from its current transform to the target over one second. This
		// layout is the alternative to the one onPushVideoButton restores.
		TweenTransform.Begin(_VIDEOBTN, 1f, _VIDEOBTN.transform, _TOP1.transform);
		TweenTransform.Begin(_INFOBTN, 1f, _INFOBTN.transform, _TOP1POS.transform);
		TweenTransform.Begin(_MENUBTN, 1f, _MENUBTN.transform, _TOP2POS.transform);
		videoCam_flag = true;
	}

	public void onPushVideoButton(GameObject button) {

		// These tweens return the three top buttons to their default anchors before the camera is
		// switched back.
		TweenTransform.Begin(_VIDEOBTN, 1f, _VIDEOBTN.transform, _TOP0.transform);
		TweenTransform.Begin(_INFOBTN, 1f, _INFOBTN.transform, _TOP1.transform);
		TweenTransform.Begin(_MENUBTN, 1f, _MENUBTN.transform, _TOP2.transform);
		videoCam_flag = false;

		TouchManager.sharedInstance.BackToSequenceCamera();
		GAManager.EventParam("Main", "Tap Button", "Change View of Camera");
		Debug.Log ("!CameraClose!");
	}

	// ***************************************
	// クリック判定処理
	//	ダンサー
	//	ハコ
	public void decideCharaAndStage() {
		// A dancer whose status is RANTAL sends the tap into the reward-rental flow, and the
		// choice events and selection animation are skipped. After a reward is granted and its
		// dialog closed, delegateDialogRentaledDancer calls this method again.
		var charaFocus = _DANCERSCROLLVIEW.GetComponent<ScrollBanner>().GetSelectedKey();
		if (RentalDancerManager.sharedInstance.GetDancerStatus(charaFocus) == RentalDancerManager.DancerStatus.RANTAL) {
			DoRentalDancer();
			return;
		}
		GAManager.EventParam("Settings", "Chosen Character", _DANCERSCROLLVIEW.GetComponent<ScrollBanner>().GetSelectedKey());
		GAManager.EventParam("Settings", "Chosen Stage", _STAGESCROLLVIEW.GetComponent<ScrollBanner>().GetSelectedKey());
		
		// The banner currently centered by UICenterOnChild receives the click animation and plays
		// every UIPlayTween attached to it.
		var centered = _DANCERSCROLLVIEW.transform.GetComponent<UICenterOnChild>().centeredObject;
		centered.GetComponent<CharScaleTween>().onClicked ();
		var uiPlayTweens = centered.GetComponents<UIPlayTween>();
		foreach(var tween in uiPlayTweens) {
			tween.Play(true);
		}
		
		Debug.Log ("decideCharaAndStage: ");
		PlayDecideSE();
	}

	private void TEST_PushedButton(GameObject tmp) {}

	// ***************************************
	// ボタン抑制
	public void forbidden_On() {
		// While this panel is active it covers the UI and swallows taps. eventPhotoButton and
		// eventChangeInformation hold it on for their whole sequence.
		_FORBIDDENPANEL.SetActive(true);
	}

	public void forbidden_Off() {
		_FORBIDDENPANEL.SetActive(false);
	}

	// FadeIn中のメニュー出現タイミングを調整
	public void changeDelay() {
		var tweenAlpha = _MENUTABLE.transform.GetComponent<TweenAlpha>();
		// Changes only the delay of the menu table's fade, which controls how long the menu waits
		// to appear during a fade-in.
		tweenAlpha.delay = 0.1f;
	}
	
	// アプリ起動直後の1度だけ メニューボード透明化解除＋レンタルダンサー使用可否確認
	public void firstOpen() {
		// The fade plays once, but the rental availability check below runs on every call.
		if(!firstOpen_flg) {
			_MENUTABLE.GetComponent<TweenAlpha>().PlayForward();
			firstOpen_flg = true;
		}

		if (!RentalDancerManager.sharedInstance.isEnable()) {
			DialogManager.Instance.ShowSubmitDialog(TextDefine.WARNING_RENTALDANCER_DISABLE, delegateNone);
		}
	}

	// ***************************************
	public IEnumerator WaitTouchScreen() {
		// Yields before checking input, so a touch held in the frame that started the wait does
		// not end it at once. It then ends on the first frame that has any touch or a held left
		// mouse button.
		for(; ; ) {
			yield return null;
			if( Input.touches.Length > 0 || Input.GetMouseButton(0) ) break;
		}
	}
	
	// ***************************************
	// PhotoButton
	private IEnumerator eventPhotoButton(string texPath) {
		// If texPath is given, that file is previewed and shared. If it is null, the screen is
		// captured first. Taps stay blocked, and the logo state is shown, until the share request
		// has gone out.
		forbidden_On();
		
		// Showing the logo state before capture means the screenshot holds the logo and music
		// information, with the hidden buttons faded out.
		this.SendMessage("show_Logo");
		// The texture starts at 0x0; LoadImage resizes it to the decoded image.
		var tex = new Texture2D(0,0);
		if (texPath != null) {
			var image = System.IO.File.ReadAllBytes(texPath);
			tex.LoadImage(image);
		} else {
			// Waiting for the end of the frame lets the logo state above be rendered before the
			// capture is requested.
			yield return new WaitForEndOfFrame();
			string filename = GetNewFileName();
			Application.CaptureScreenshot(filename);
			// The capture file is written asynchronously, so this fixed 1.5-second wait is the
			// only gap before the file is checked. If the file is still missing, the preview stays
			// empty but the path is shared anyway.
			yield return new WaitForSeconds(1.5f);
			if(System.IO.File.Exists(currentAbsolutePath)){
				var image = System.IO.File.ReadAllBytes(currentAbsolutePath);
				tex.LoadImage(image);
			}else{
				Debug.Log ("File not find: " + currentAbsolutePath);
			}
			texPath = currentAbsolutePath;
		}
		_PANELSOCIAL.SetActive(true);
		_PANELSOCIAL.FindDeep("Texture").GetComponent<UITexture>().mainTexture = tex;
		// The half-second pause plus WaitTouchScreen keeps the preview on screen until a fresh
		// tap.
		yield return new WaitForSeconds (0.5f);
		yield return StartCoroutine(WaitTouchScreen());
		_PANELSOCIAL.FindDeep("Texture").GetComponent<UITexture>().mainTexture = null;
		_PANELSOCIAL.SetActive(false);
		// Texture2D objects hold native memory that is not garbage collected, so the preview
		// texture is destroyed explicitly once it is no longer displayed.
		Destroy(tex);
		yield return null;

		Debug.Log ("share:" + texPath);
		
		string dancerText = ResourceData.GetTextName(Formation.sharedInstance.mainCharacterKey);
		// The share text is the fixed tag, the dancer's display name and the song title, each
		// followed by a space. The artist is added only when the title is not empty, so an empty
		// title also drops the artist.
		string strTag = "#aDanza #" + dancerText + " " + MusicDataManager.sharedInstance.GetSelectedMusicTitle() + " ";
		if (MusicDataManager.sharedInstance.GetSelectedMusicTitle() != string.Empty) {
			strTag += MusicDataManager.sharedInstance.GetSelectedMusicArtist() + " ";
		}

		SocialManager.sharedInstance.Share(strTag, string.Empty, texPath);
		yield return new WaitForSeconds (0.5f);
		forbidden_Off();
		this.SendMessage("hide_Logo");
		Debug.Log ("Photo end");
		
		// Re-enables the touch recognizer that click_ShareButton disabled before starting this
		// coroutine.
		SendMessageUtility.SafeSendMessage(TouchManager.sharedInstance, "EnableRecognizer");
	}
	
	public void PlaySelectSE() {
		// Both sound methods need an AudioSource on this object, and each call replaces the clip
		// and restarts playback.
		GetComponent<AudioSource>().clip = mAutioClipSelect;
		GetComponent<AudioSource>().Play();
	}

	public void PlayDecideSE() {
		GetComponent<AudioSource>().clip = mAutioClipAdbance;
		GetComponent<AudioSource>().Play();
	}
	
	// >>>>>>>>>>>>>>>>>>>>
	// アプリ上部情報確認表示ボタン
	public void click_InfoButton() {
		Debug.Log ("!Info!");		
		StartCoroutine( eventChangeInformation() );
	}
	private IEnumerator eventChangeInformation() {
		forbidden_On();
		// BeginFade returns the fade length, and the scene load waits exactly that long. Because
		// this root survives loads, forbidden_Off still runs after the load call.
		float fadeTime = GameObject.Find("Fade").GetComponent<Fade>().BeginFade(+1);
		Debug.Log( fadeTime );
		yield return new WaitForSeconds( fadeTime );
		
		SceneUtility.LoadLevelWithGA("03Information", "Infomation Root");
		forbidden_Off();
	}
	
	// >>>>>>>>>>>>>>>>>>>>
	// シャアボタン
	public void click_ShareButton() {
		Debug.Log ("!Share!");
		// The share coroutine re-enables the touch recognizer at its end, balancing the disable
		// sent here.
		StartCoroutine(eventPhotoButton(null));
		
		GAManager.EventParam("Main", "TapButton", "Screen shot");
		SendMessageUtility.SafeSendMessage( TouchManager.sharedInstance, "DisableRecognizer" );
	}

	// Twitterボタン
	public void click_TwitterButton() {		
		Debug.Log ("!Twitter!");
	}

	// FaceBookボタン
	public void click_FaceBookButton() {		
		Debug.Log ("!FaceBook!");
	}

	// >>>>>>>>>>>>>>>>>>>>
	// クエリ画面起動ボタン
	public void click_SongListButton() {
		Debug.Log ("!SongList!");
		GAManager.ChangeScene("Music Selection Menu");
		
		// Builds the list for the tab in mMusicType, which Start sets to QUERY before any tab is
		// pressed.
		CreateMusicPanelListType();
		SendMessageUtility.SafeSendMessage( TouchManager.sharedInstance, "DisableRecognizer" );
	}
	
	// >>>>>>>>>>>>>>>>>>>>
	// クエリ画面パネルボタン
	public void click_SongButton() {
		Debug.Log ("!Song!");
		// UIButton.current identifies the pressed cell. CreateMusicPanel and
		// CreateMusicPanelAyumingo wire this handler to their buttons.
		var button = UIButton.current.gameObject;
		onSongButton(button);
		SendMessageUtility.SafeSendMessage( TouchManager.sharedInstance, "EnableRecognizer" );
	}
	
	public void click_SongCloseButton() {
		Debug.Log ("!SongClose!");
		SendMessageUtility.SafeSendMessage( TouchManager.sharedInstance, "EnableRecognizer" );
	}
	

	// >>>>>>>>>>>>>>>>>>>>
	// プレイ/ストップボタン
	public void click_PlayButton() {
		Debug.Log ("!Play!");

		if( !PlayManager.sharedInstance.isPlaying ) {
			PlayManager.sharedInstance.Play();

			// Play is called and then checked at once. If playback still has not started, the file
			// is treated as unsupported and the error dialog is shown.
			if( !PlayManager.sharedInstance.isPlaying ) {
				DialogManager.Instance.ShowSubmitDialog(TextDefine.PLAYMUSIC_MP3_ERROR, delegateNone);
			}
		}
	}
	public void click_StopButton() {
		Debug.Log ("!Stop!");

		if( PlayManager.sharedInstance.isPlaying ) {
		     // Pause is used rather than a full stop, and only when something is playing.
		     PlayManager.sharedInstance.Pause();
		}
	}

	// >>>>>>>>>>>>>>>>>>>>
	// メニューボタン
	public void closed_menuPanel() {
		// Closing the menu applies the choices. The centered dancer becomes the main character and
		// the formation is refreshed. If the centered stage maps to a different scene, that scene
		// is loaded after a fade. click_MenuCloseButton closes without applying any of this.
		openMenu_flag = false;
		GAManager.ChangeScene("Main");
		Debug.Log ("!Close!");
		
		// >>>>>>>>>>>>>>>>>>>>
		// ここで計算を行う
		// 01.Dancer/Stageを変更したら
		//	フォーメーションを請求
		//
		// 02.フォーメーションが更新されたら
		//	各ダンサー、ステージを取得する
		//
		var charaFocus = _DANCERSCROLLVIEW.GetComponent<ScrollBanner>().GetSelectedKey();
		Formation.sharedInstance.SendMessage("SetMainCharacterKey", charaFocus);
		Formation.sharedInstance.SendMessage("SetFormation", FormationFlag.UpdateDancer);
		
		// その他Touch操作を解除
		SendMessageUtility.SafeSendMessage( TouchManager.sharedInstance, "EnableRecognizer" );
		
		// >>>>>>>>>>>>>>>>>>>>
		// 背景を選択シーンへ
		var stageFocus = _STAGESCROLLVIEW.GetComponent<ScrollBanner>().GetSelectedKey();
		var sceneName = ResourceData.GetStageSceneName(stageFocus);
		// If the selected stage's scene is already loaded, the method stops here without saving
		// the stage key or fading.
		if (sceneName == Application.loadedLevelName) {
			return;
		}
		SaveData.SetStageKey(stageFocus);
		// Started by name, so that StopCoroutine by name cancels an earlier eventChangeStage.
		StopCoroutine("eventChangeStage");
		StartCoroutine("eventChangeStage");
	}
	
	private IEnumerator eventChangeStage() {
		// The scene name is looked up again from the stage resource for the key saved by
		// closed_menuPanel, then loaded after the fade completes.
		float fadeTime = GameObject.Find("Fade").GetComponent<Fade>().BeginFade(+1);
		Debug.Log( fadeTime );
		yield return new WaitForSeconds( fadeTime );
		
		var stageDic	= Resource00.sharedInstance.getResourceDictionary("Stage Resource", SaveData.GetStageKey());
		var sceneName	= (string)JsonUtility.GetProperty(stageDic, "Scene Name");
		SceneUtility.LoadLevelWithGA(sceneName, "Main");
	}

	// >>>>>>>>>>>>>>>>>>>>
	// 設定ボタン
	public void click_MenuButton() {
		// Refuses to rebuild while already open, so repeated taps do not recreate the banner
		// tables.
		if( openMenu_flag ) {
			Debug.Log ("Already Opend");
			return;
		}

		openMenu_flag = true;
		dancerName = Formation.sharedInstance.mainCharacterKey;
		stageName = SaveData.GetStageKey();
		Debug.Log (dancerName + " " + stageName);
		
		// >>>>>>>>>>>>>>>>>>>>
		// 変数から値を入れられるように！
		_DANCERSCROLLVIEW.GetComponent<ScrollBanner>().CreateTable(dancerName);
		_STAGESCROLLVIEW.GetComponent<ScrollBanner>().CreateTable(stageName);
		_MENUTABLE.SetActive(true);
		GAManager.ChangeScene("Settings");
		
		// その他Touch操作を解除
		SendMessageUtility.SafeSendMessage( TouchManager.sharedInstance, "DisableRecognizer" );

		// 遅延メニュー表示	
		StartCoroutine( eventOpenMenuButton() );
	}

	// 遅延メニュー表示
	IEnumerator eventOpenMenuButton() {
		yield return null;
		UpdateRentalDancerUI();
	}

	// >>>>>>>>>>>>>>>>>>>>
	// 設定閉じるボタン
	public void click_MenuCloseButton() {
		// Closes without applying the selection; only closed_menuPanel sends the selected dancer
		// and stage.
		openMenu_flag = false;
		Debug.Log ("!MenuClose!");		

		// その他Touch操作を有効に
		SendMessageUtility.SafeSendMessage( TouchManager.sharedInstance, "EnableRecognizer" );
	}

	// >>>>>>>>>>>>>>>>>>>>
	// クエリ選択
	public void click_MusicTab_0_Button() {
		Debug.Log ("!MusicTab_0!");		
		GAManager.EventParam("Music Selection Menu", "MusicTab", "Music Folder");
		// ChangeMusicPanelList returns immediately when BASIC is already the current tab.
		StartCoroutine( ChangeMusicPanelList( MusicType.BASIC ) );
	}

	public void click_MusicTab_1_Button() {	
		Debug.Log ("!MusicTab_1!");		
		GAManager.EventParam("Music Selection Menu", "MusicTab", "All Mp3");
		// ChangeMusicPanelList returns immediately when QUERY is already the current tab.
		StartCoroutine( ChangeMusicPanelList( MusicType.QUERY ) );
	}
	
	// >>>>>>>>>>>>>>>>>>>>
	// Record開始ボタン ->自動で停止を呼び出し
	private IEnumerator recPlayButton() {

		// Fades out the group 0 controls during recording, while the record buttons in group 1
		// stay visible.
		this.SendMessage("show_LogoGroup0");
		
		_RECPLAYBTN.SetActive(false);
		// The stop button appears disabled and is enabled one second later, so a quick second tap
		// cannot end a recording that has only just started.
		_RECSTOPBTN.GetComponent<UIButton>().isEnabled = false;
		_RECSTOPBTN.SetActive(true);
		lobiRecScene.SendMessage("StartCapture");
		// The timer coroutine ends recording by itself when the countdown reaches zero or recStart
		// is cleared.
		StartCoroutine( recStopByTimer() );

		yield return new WaitForSeconds (1.0f);
		_RECSTOPBTN.GetComponent<UIButton>().isEnabled = true;
		
		Debug.Log ("!RecPlay!");
	}
	
	// >>>>>>>>>>>>>>>>>>>>
	// Record停止ボタン
	private IEnumerator recStopButton() {

		// 二重操作防〜止〜
		isRecBusy = true;
		
		this.SendMessage("hide_LogoGroup0");
		
		_RECSTOPBTN.GetComponent<UIButton>().isEnabled = false;
		hide_RecTimerLabel();

		_RECSTOPBTN.SetActive(false);
		_RECPLAYBTN.GetComponent<UIButton>().isEnabled = true;
		_RECPLAYBTN.SetActive(true);

		lobiRecScene.SendMessage("StopCapture");
		yield return new WaitForSeconds (0.5f);	// キャプチャーがなぜか上にのこる対策
		
		lobiRecScene.SendMessage("PresentLobiPost", transform.gameObject);
		yield return new WaitForSeconds (0.5f);
		
		// 二重操作防〜止〜
		isRecBusy = false;
		
		Debug.Log ("!RecStop!");
	}

    // ***************************************
    //ポスト（投稿）時のコールバックメソッド
	// ***************************************
    private void SendGAPostVideoResult(string message) {
		// The message is parsed as a JSON object, and anything that is not an object is ignored.
		// The tag takes the first match in order. try_post 0 gives "(Cancel)"; otherwise the first
		// non-zero share flag gives its service; if none is set, it stays "(unknown)". Example:
		// try_post 1, twitter_share 0, facebook_share 1 gives "Facebook".
		var dict = MiniJSON.Json.Deserialize(message) as IDictionary<string, object>;
		if( dict == null ) {
			return;
		}

		string tag = "(unknown)";
		int try_post = (int)JsonUtility.GetProperty(dict, 0, "try_post");
		int twitter_share = (int)JsonUtility.GetProperty(dict, 0, "twitter_share");
		int facebook_share = (int)JsonUtility.GetProperty(dict, 0, "facebook_share");
		int youtube_share = (int)JsonUtility.GetProperty(dict, 0, "youtube_share");
		int nicovideo_share = (int)JsonUtility.GetProperty(dict, 0, "nicovideo_share");
		if(try_post == 0) {
			tag = "(Cancel)";
		} else if(twitter_share != 0) {
			tag = "Twitter";
		} else if (facebook_share != 0) {
			tag = "Facebook";
		} else if (youtube_share != 0) {
			tag = "YouTube";
		} else if (nicovideo_share != 0) {
			tag = "nicoVideo";
		}
		GAManager.EventParam("Main", "PostVideo", tag);
	}
    
	/// <summary>
	/// Reports the post result to GAManager first, then waits half a second before logging that the
	/// view was dismissed.
	/// </summary>
	private IEnumerator DismissingPostVideoViewCallback(string message) {
		SendGAPostVideoResult(message);

		// 終了
		// スマホでキャプチャーのLobiが何かピコーンとなるので
		// アニメーション時間分遅延して
		yield return new WaitForSeconds(0.5f);

		Debug.Log ("!DismissingPostVideoViewCallback!");
	}

	private IEnumerator presentLobiPlay() {
		// The record button is disabled from shortly before the request until one second after it,
		// so repeated swipes cannot stack requests during the animation.
		_RECPLAYBTN.GetComponent<UIButton>().isEnabled = false;
		yield return new WaitForSeconds(0.1f);
		lobiRecScene.SendMessage("PresentLobiPlay");
		yield return new WaitForSeconds(1.0f);	// アニメーション効果が切れたら
		_RECPLAYBTN.GetComponent<UIButton>().isEnabled = true;
		Debug.Log ("!SwiptRecPlay!");
	}

	private IEnumerator recStopByTimer() {
		// Starting at recTime + 0.5 leaves the label on the full value at first. With recTime 15
		// it starts at 15.5 and shows "15". The ring fill is 1 - timer / 15, about 0.5 at 7.5
		// seconds and 1 at zero.
		recTimer = recTime + 0.5f;
		recStart = true;
		
		set_RecTimerLabel(recTimer);
		// The loop ends when time runs out or when click_RecStopButton clears recStart. Either way
		// it falls through to the same stop sequence, which is why the stop button only clears the
		// flag.
		while(recTimer > 0.0f && recStart) {
			yield return null;
			recTimer -= ( Time.deltaTime );
			// The displayed value is clamped at 0, because set_RecTimerLabel builds a DateTime
			// from ticks and a negative tick count makes that constructor throw.
			set_RecTimerLabel( recTimer < 0.0f ? 0.0f : recTimer);
			set_RecTimerRing( 1.0f - (recTimer / 15.0f) );
		}
		
		recStart = false;
		recTimer = 0.0f;
		StartCoroutine( recStopButton() );
	}
	
	public void show_RecTimerLabel() {
		// The timer label is optional, and each label method returns quietly when it is not
		// assigned.
		if( null == _RECTIMERLABEL ) {
			return;
		}
		_RECTIMERLABEL.gameObject.SetActive(true);
	}
	public void hide_RecTimerLabel() {
		if( null == _RECTIMERLABEL ) {
			return;
		}		
		_RECTIMERLABEL.gameObject.SetActive(false);
	}

	public void set_RecTimerLabel(float time) {
		if( null == _RECTIMERLABEL ) {
			return;
		}
		// Seconds become a DateTime through ticks, and "%s" prints only the seconds component
		// without padding, truncating the fraction. For example 15.5 gives "15" and 7.99 gives
		// "7"; a value of 75 would show "15" because whole minutes are dropped.
		var ticks    = System.TimeSpan.FromSeconds(time).Ticks;
		var datetime = new System.DateTime(ticks);
		_RECTIMERLABEL.text = datetime.ToString("%s");
	}
	public void set_RecTimerRing(float fill) {
		// Unlike the label methods, this one has no null guard for _RECRING.
		_RECRING.GetComponent<UISprite>().fillAmount = fill;
	}

	public void click_RecPlayButton() {
		// Reading lobiRecScene here may trigger the camera search. The tap is ignored if the
		// recording object or either record button is missing.
		if(null == lobiRecScene || null == _RECPLAYBTN || null == _RECSTOPBTN) {
			return;
		}
		
		// 現在録画中ならスルー
		if(isRecBusy) {
			return;
		}

		StartCoroutine( recPlayButton() );
	}
	
	public void click_RecStopButton() {
		if(null == lobiRecScene || null == _RECPLAYBTN || null == _RECSTOPBTN) {
			return;
		}

		// 録画中止
		recStart = false;
	}
	
	public void swipe_RecPlayButton() {
		if(null == lobiRecScene || null == _RECPLAYBTN || null == _RECSTOPBTN) {
			return;
		}
		// Shares the null guards of the other record handlers but not the isRecBusy check.
		StartCoroutine( presentLobiPlay() );
	}
	
	// ***************************************
	// レンタルタイマー
	public void show_RentalTimer() {
		if(!showRentalTimer) {
			showRentalTimer = true;
		    // Both directions tween the timer from its current transform to the stored anchor over
		    // 0.6 seconds.
		    TweenTransform.Begin(_RENTALTIMER, 0.6f, _RENTALTIMER.transform, _RENTALTIMER_SHOW);
		}
	}
	public void hide_RentalTimer() {
		if(showRentalTimer) {
			showRentalTimer = false;
		    TweenTransform.Begin(_RENTALTIMER, 0.6f, _RENTALTIMER.transform, _RENTALTIMER_HIDE);		
		}
	}
	/// <summary>
	/// Hours are printed as whole total hours, so they can exceed 23. Minutes and seconds come from
	/// the DateTime built from the same ticks. The colon inside mm\:ss is escaped so it prints
	/// literally rather than as the culture's time separator. Example: 1 day, 2 hours, 3 minutes
	/// and 4 seconds gives "26:03:04".
	/// </summary>
	public void set_RentalTimer(long ticks) {
		var datetime = new System.DateTime(ticks);
		var totalhour = (int)System.TimeSpan.FromTicks(ticks).TotalHours;
		_RENTALTIMER_LABEL.text = string.Format("{0:00}:{1:mm\\:ss}", 
		                                        totalhour,
		                                        datetime);
	}

	// ***************************************
	// RentalDancer
	public void show_RentalDancer() {
		// Plays the extension panel's tween in whatever direction was last set by
		// ShowRentalDanceUI or HideRentalDanceUI.
		_MENUTABLE_extention.GetComponent<UIPlayTween>().Play(true);
	}

	// ***************************************
	// 便利なLogo非表示/表示
	public void show_Logo() {
		// Every hideGroup entry is made invisible and loses its collider, so the hidden buttons
		// cannot be tapped during capture.
		foreach( var hide in hideGroup ) {
			if(hide.sprite != null) {
				hide.sprite.alpha = 0.0f;
			}
			if (hide.label != null) {
				hide.label.alpha = 0.0f;
			}
			if(hide.collider != null) {
				hide.collider.enabled = false;
			}
		}
		_LOGO_COLOR.SetActive(true);
		_LOGO_COLOR.GetComponent<UIWidget>().alpha = 1.0f;
		// A zero-length tween from and to the b anchor snaps the music information there at once.
		TweenTransform.Begin(_MUSIC_INFORMATION, 0.0f, _MUSIC_INFORMATION_b_pos, _MUSIC_INFORMATION_b_pos);
	}
	public void show_LogoGroup0() {
		foreach( var hide in hideGroup ) {
			// Skips group 1, so the record buttons stay visible and tappable while recording.
			if(hide.group != 0) {
				continue;
			}
			if(hide.sprite != null) {
				hide.sprite.alpha = 0.0f;
			}
			if (hide.label != null) {
				hide.label.alpha = 0.0f;
			}
			if(hide.collider != null) {
				hide.collider.enabled = false;
			}
		}
		_LOGO_COLOR.SetActive(true);
		_LOGO_COLOR.GetComponent<UIWidget>().alpha = 1.0f;
		TweenTransform.Begin(_MUSIC_INFORMATION, 0.0f, _MUSIC_INFORMATION_b_pos, _MUSIC_INFORMATION_b_pos);
	}
	
	/// <summary>
	/// Over 0.35 seconds the logo fades out and the music information slides to the a anchor, while
	/// every entry fades back in linearly. For example, t = 0.1 gives alpha 0.1 / 0.35, about 0.29.
	/// The loop stops before t reaches 0.35, so a final pass forces alpha to 1. Colliders return
	/// only after the fade, so taps cannot land mid-transition.
	/// </summary>
	public IEnumerator hide_Logo() {
		TweenAlpha.Begin(_LOGO_COLOR, 0.35f, 0.0f);
		TweenTransform.Begin(_MUSIC_INFORMATION, 0.35f, _MUSIC_INFORMATION_b_pos, _MUSIC_INFORMATION_a_pos);
		
		float t = 0.0f;
		while( t < 0.35f ) {
			foreach(var hide in hideGroup) {
				if(hide.sprite != null) {
					hide.sprite.alpha = t / 0.35f;
				}
				if(hide.label != null) {
					hide.label.alpha = t / 0.35f;
				}
			}
			yield return null;
			t += Time.deltaTime;
		}
		foreach(var hide in hideGroup) {
			if(hide.sprite != null) {
				hide.sprite.alpha = 1.0f;
			}
			if(hide.label != null) {
				hide.label.alpha = 1.0f;
			}
		}
		_LOGO_COLOR.SetActive(false);

		foreach(var hide in hideGroup) {
			if(hide.collider != null) {
				hide.collider.enabled = true;
			}
		}
	}

	/// <summary>
	/// Same timing as hide_Logo, but the fade-in loops skip entries outside group 0. The final
	/// collider loop has no group filter, so it enables the collider of every entry.
	/// </summary>
	public IEnumerator hide_LogoGroup0() {
		TweenAlpha.Begin(_LOGO_COLOR, 0.35f, 0.0f);
		TweenTransform.Begin(_MUSIC_INFORMATION, 0.35f, _MUSIC_INFORMATION_b_pos, _MUSIC_INFORMATION_a_pos);

		float t = 0.0f;
		while( t < 0.35f ) {
			foreach(var hide in hideGroup) {
				if(hide.group != 0) {
					continue;
				}
				if(hide.sprite != null) {
					hide.sprite.alpha = t / 0.35f;
				}
				if(hide.label != null) {
					hide.label.alpha = t / 0.35f;
				}
			}
			yield return null;
			t += Time.deltaTime;
		}
		foreach(var hide in hideGroup) {
			if(hide.group != 0) {
				continue;
			}
			if(hide.sprite != null) {
				hide.sprite.alpha = 1.0f;
			}
			if(hide.label != null) {
				hide.label.alpha = 1.0f;
			}
		}
		_LOGO_COLOR.SetActive(false);

		foreach(var hide in hideGroup) {
			if(hide.collider != null) {
				hide.collider.enabled = true;
			}
		}
	}

	public void show_MiyachanCopyright() {
		_MIYACHAN_Copyright_Label.SetActive(true);
	}
	
	// UILogo
	public static void SetMusicInformation(string information, Texture2D texture) {
		// Going through sharedInstance creates the UI root if none exists yet, so this call can
		// also be the first one to build the interface.
		if(sharedInstance == null) {
			return;
		}
		sharedInstance._MUSICINFO_LABEL.text = information;
		sharedInstance._ARTWORK_TEXTURE.mainTexture = texture;
	}
	
	// ***************************************
	// アルバムNo 最大99件
	private string GetNewFileName() {
		// The name comes from CapturedInfo, and eventPhotoButton later reads the file back through
		// currentAbsolutePath.
		string name = CapturedInfo.newFileName;
		Debug.Log (CapturedInfo.currentAbsolutePath);
		return name;
	}
	
	private string currentAbsolutePath {
		get {return CapturedInfo.currentAbsolutePath; }
	}
	
	// ***************************************
	// Indicator 状態取得
	public void ShowIndicator() {
		// The indicator's active state doubles as the completion signal that eventPlayMovieReward
		// polls, and delegatePlayedReward hides it.
		_INDICATORPANEL.SetActive(true);
	}
	public void HideIndicator() {
		_INDICATORPANEL.SetActive(false);
	}
	public bool isIndicatorActive() {
		return _INDICATORPANEL.activeSelf;
	}
	
	// ***************************************
	// 再生リスト
	private IEnumerator DoCreateCellList() {
		// The tab type is read after the 0.1-second wait, so a tab change made during the wait is
		// what gets built. Exactly one of the three scroll views is activated and filled, and the
		// other two are deactivated.
		yield return new WaitForSeconds(0.1f);

		var musicArray = MusicDataManager.sharedInstance.GetMusicArray(mMusicType);
		switch( mMusicType ) {
		case MusicType.QUERY:
			_PLAYLISTPANEL.GetComponent<MusicScrollView>().SetScrollViewActive(true);
			_PLAYLISTPANEL01.GetComponent<MusicScrollView>().SetScrollViewActive(false);
			_PLAYLISTPANEL02.GetComponent<MusicScrollView>().SetScrollViewActive(false);
			// 後ろから前に並ぶ（更新日順に表示）
			_PLAYLISTPANEL.GetComponent<MusicScrollView>().CreateCellListVerticalSamePosition(musicArray);
			break;
		case MusicType.BASIC:
			_PLAYLISTPANEL.GetComponent<MusicScrollView>().SetScrollViewActive(false);
			_PLAYLISTPANEL01.GetComponent<MusicScrollView>().SetScrollViewActive(true);
			_PLAYLISTPANEL02.GetComponent<MusicScrollView>().SetScrollViewActive(false);
			// 後ろから前に並ぶ（更新日順に表示）
			_PLAYLISTPANEL01.GetComponent<MusicScrollView>().CreateCellListVerticalSamePosition(musicArray);
			break;
		case MusicType.PLAYLISTS:
			_PLAYLISTPANEL.GetComponent<MusicScrollView>().SetScrollViewActive(false);
			_PLAYLISTPANEL01.GetComponent<MusicScrollView>().SetScrollViewActive(false);
			_PLAYLISTPANEL02.GetComponent<MusicScrollView>().SetScrollViewActive(true);
			// 後ろから前に並ぶ（更新日順に表示）
			_PLAYLISTPANEL02.GetComponent<MusicScrollView>().CreateCellListVerticalSamePosition(musicArray);
			break;
		}
	}
	
	private GameObject CreateMusicPanelAyumingo(GameObject template, GameObject parent) {
		// Builds a child panel from the template with the fixed name and label. Its tween targets
		// Select_Table under this root. EventDelegate.Set replaces any existing click handler with
		// click_SongButton.
		var panel = NGUITools.AddChild(parent, template);
		panel.name = MUSICPANEL_AYUMINGO;
		
		var label = panel.transform.Find("Label").GetComponent<UILabel>();
		label.text = "Ayumingo";
		
		var playTween = panel.GetComponent<UIPlayTween>();
		playTween.tweenTarget = gameObject.transform.Find("Select_Table").gameObject;
		var button = panel.GetComponent<UIButton>();
		EventDelegate.Set(button.onClick, click_SongButton);
		return panel;
	}

	private GameObject CreateMusicPanel(GameObject template, GameObject parent, string title, int id) {
		// Same construction as the fixed panel, but the name is "MusicPanel_" plus the id and the
		// label shows the title. For example, id 3 gives "MusicPanel_3".
		var panel = NGUITools.AddChild(parent, template);
		panel.name = "MusicPanel_" + id;
		
		var label = panel.transform.Find("Label").GetComponent<UILabel>();
		label.text = title;
		
		var playTween = panel.GetComponent<UIPlayTween>();
		playTween.tweenTarget = gameObject.transform.Find("Select_Table").gameObject;
		var button = panel.GetComponent<UIButton>();
		EventDelegate.Set(button.onClick, click_SongButton);
		return panel;
	}
	
	private IEnumerator eventPlayMusic(string url) {
		Debug.Log ("PlayMusic:" + url);
		var pm = PlayManager.sharedInstance;
		pm.SetURL( url );
		// The load enumerator is stepped inline and each of its yields is forwarded. Stopping this
		// coroutine through mCrtPlayMusic therefore also abandons the load before Play is reached.
		var it = pm.LoadAudioClip();
		while(it.MoveNext()) yield return it.Current;
		pm.Play();
		
		// 停止していたら
		// ファイルがMP3未対応
		if( !pm.isPlaying ) {
			DialogManager.Instance.ShowSubmitDialog(TextDefine.PLAYMUSIC_MP3_ERROR, delegateNone);
		}
	}
	
	private void CreateMusicPanelListType() {
		StartCoroutine( DoCreateCellList() );
	}

	// UILogo
	private static void GetMusicInformation(out string information, out Texture2D artwork) {
		// 初期化
		information = string.Empty;
		artwork = null;
		
		// 取得
		var musicDataManager = MusicDataManager.sharedInstance;
		if (musicDataManager == null) {
			return;
		}
		string title = musicDataManager.GetSelectedMusicTitle();
		string artist = musicDataManager.GetSelectedMusicArtist();

		// 文字を設定
		// タイトル/ダンサータイトル
		var buf = new System.Text.StringBuilder();
		// The slash is added only when both parts exist. "T" and "A" give "T/A", an artist alone
		// gives "A", and two empty values give "".
		if (!string.IsNullOrEmpty(title)) {
			buf.Append(title);
		}
		if (!string.IsNullOrEmpty(artist)) {
			if (buf.Length > 0) {
				buf.Append("/");
			}
			buf.Append(artist);
		}
		information = buf.ToString();

		// 画像を設定
		artwork = musicDataManager.AlbumArt;
	}

	private void SetAndPlayMusicDict(IDictionary<string, object> dict) {

		// The dictionary is stored first, so the title and artwork read by GetMusicInformation
		// below already reflect the new song.
		MusicDataManager.sharedInstance.SetMusicInfo(dict);
		string path = (string)JsonUtility.GetProperty(dict, "path");

		if (path != string.Empty) {
			path = "file://" + path;
		} else {
			GAManager.EventParam("Music Selection Menu", "Play", "Ayumingo");
			path = System.IO.Path.Combine(Application.streamingAssetsPath, "BGM/Ayumingo.mp3");
		}
		
		string information;
		Texture2D artwork;
		GetMusicInformation(out information, out artwork);
		SetMusicInformation(information, artwork);
		
		// Stopping the previous coroutine keeps an earlier, slower load from calling Play after
		// the new one starts.
		if( mCrtPlayMusic != null ) {
			StopCoroutine(mCrtPlayMusic);
		}
		mCrtPlayMusic = StartCoroutine( eventPlayMusic(path) );
	}
	
	private void onSongButton(GameObject button) {
		// Playlist cells carry a playlist id rather than a song, so that tab resolves its members
		// before playing.
		if (mMusicType == MusicType.PLAYLISTS) {
			ReqPlayPlayList(button);
		} else {
			ReqPlayMusicType(button);
		}
	}
	
	private void ReqPlayPlayList(GameObject button) {
		var cell = button.GetComponent<MusicCell>();
		IDictionary<string, object> dict = cell.Dict;
		// The id is unboxed straight to long, so the cell dictionary has to hold a boxed long
		// under "id". The playlist's members are built, and its first entry, index 0, starts
		// playing.
		var id = (long)dict["id"];
		MusicDataManager.sharedInstance.CreatePlayListMembers(id);
		IDictionary<string, object> item = MusicDataManager.sharedInstance.GetMusicInfoIndex(mMusicType, 0);
		SetAndPlayMusicDict(item);
	}

	private void ReqPlayMusicType(GameObject button) {
		var cell = button.GetComponent<MusicCell>();
		// The cell's Id is an index into the list for the current tab, so it depends on the list
		// that the panel was built from.
		var id	= cell.Id;
		IDictionary<string, object> dict = MusicDataManager.sharedInstance.GetMusicInfoIndex(mMusicType, id);
		SetAndPlayMusicDict(dict);
	}
	
	private IEnumerator ChangeMusicPanelList(MusicType type) {
		// Asking for the current tab ends here without disabling the touch recognizer.
		if( mMusicType == type ) {
			yield break;
		}

		// その他Touch操作を解除[Update処理]
		SendMessageUtility.SafeSendMessage( TouchManager.sharedInstance, "DisableRecognizer" );
		
		mMusicType = type;
		// After the type changes, one frame passes before the rebuild, which itself waits a
		// further 0.1 seconds.
		yield return null;
		CreateMusicPanelListType();
	}
	
	public void click_PrevButton() {
		Debug.Log ("!Prev!");
		// Prev and Next take a neighbouring entry from the current tab's list and run it through
		// the normal selection path.
		var item = MusicDataManager.sharedInstance.GetMusicInfoPrev(mMusicType);
		SetAndPlayMusicDict(item);
	}
	
	public void click_NextButton() {
		Debug.Log ("!Next!");
		var item = MusicDataManager.sharedInstance.GetMusicInfoNext(mMusicType);
		SetAndPlayMusicDict(item);
	}

	//////////////////////////////////////////////////////////////////////////////
	// UIDialog
	private void delegateNone(bool result) {}

	private void delegateDialogRentaledDancer(bool result) {
		// The result is ignored; closing the success dialog re-runs the dancer decision.
		decideCharaAndStage();
	}

	/// <summary>
	/// Hiding the indicator here is the signal that stops eventPlayMovieReward's wait loop. On
	/// success the dialog is shown before SetRentalActive, but its close callback runs only after
	/// this method returns, when the rental is already active.
	/// </summary>
	public void delegatePlayedReward(bool result) {
		if( isIndicatorActive() ) {
			HideIndicator();
		}
		if(result) {
			ShowRentalDancerSubmitDialog(TextDefine.SUCCESS_PLAYREWARD, TextDefine.DIALOG_OK, delegateDialogRentaledDancer);
			var dancerKey = _DANCERSCROLLVIEW.GetComponent<ScrollBanner>().GetSelectedKey();
			GAManager.EventParam("Settings", "Rental Dancer", dancerKey);
			RentalDancerManager.sharedInstance.SetRentalActive(dancerKey);
		} else {
			DialogManager.Instance.ShowSubmitDialog(TextDefine.FAIL_PLAYREWARD, delegateNone);
		}
	}

	private void delegateDialogAskRentalDancer(bool result) {
		// Pressing no does nothing. Pressing yes checks reward availability again, since it can
		// change while the dialog is open.
		if(result) {
			if (AdfurikunManager.sharedInstance.isEnablePlayReward()) {
				StartCoroutine( eventPlayMovieReward() );
			} else {
				DialogManager.Instance.ShowSubmitDialog(TextDefine.FAIL_PLAYREWARD, delegateNone);				
			}
		}
	}
	
	private IEnumerator eventPlayMovieReward() {
		// The indicator is shown before the reward starts and acts as the done flag. The callback
		// is registered before PlayMovieReward so that a result that arrives quickly is not
		// missed.
		ShowIndicator();
		yield return new WaitForSeconds(0.5f);

		AdfurikunManager.sharedInstance.FuncRewordWatched = delegatePlayedReward;
		AdfurikunManager.sharedInstance.PlayMovieReward();
		int count = 0;
		// Polls once per second for up to 60 checks. If the indicator is still active afterwards,
		// the reward counts as timed out, so the failure dialog is shown, the indicator hidden and
		// the event recorded.
		while(count < 60) {
			yield return new WaitForSeconds(1.0f);
			// Indicatorの非表示は再生終了時に通知が来る
			if( !isIndicatorActive() ) {
				Debug.Log("Adfurikun: PlayMovie Finished Valid");
				yield break;
			}
			count++;
			Debug.Log("Adfurikun: Waiting Play Reward " + count + " sec");
		}
		// 刑事ブレイクタイム
		if( isIndicatorActive() ) {
			DialogManager.Instance.ShowSubmitDialog(TextDefine.FAIL_PLAYREWARD, delegateNone);
			HideIndicator();
			Debug.Log("Adfurikun: PlayMovie Finished InValid");
			GAManager.EventParam("Adfurikun", "DisablePlayReward TimeOver");
		} else {
			Debug.Log("PlayMovie Finished Valid");
		}
	}
	
	private void DoRentalDancer() {
		// The yes/no question is asked only when a reward can be played; otherwise an unavailable
		// notice is shown at once.
		if (AdfurikunManager.sharedInstance.isEnablePlayReward()) {
			ShowRentalDancerSelectDialog(TextDefine.ASK_RENTALDANCER, TextDefine.DIALOG_YES, TextDefine.DIALOG_NO, delegateDialogAskRentalDancer );
		} else {
		    DialogManager.Instance.ShowSubmitDialog(TextDefine.DISABLE_RENTALDANCER, delegateNone);
		}
	}
	
	public void ShowRentalDanceUI(string dancerKey) {
		// Showing plays the extension tween in reverse and hiding plays it forward; both restart
		// it from the current state.
		_MENUTABLE_extention.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
		_MENUTABLE_extention.GetComponent<UIPlayTween>().Play(true);
	}
	public void HideRentalDanceUI(bool animflag = true) {
		_MENUTABLE_extention.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
		_MENUTABLE_extention.GetComponent<UIPlayTween>().Play(true);
	}

	public void UpdateRentalDancerUI() {
		var dancerKey = _DANCERSCROLLVIEW.GetComponent<ScrollBanner>().GetSelectedKey();
		// A null key, meaning no banner is selected, leaves the extension panel as it is.
		if(dancerKey == null) {
			return;
		}
		if(RentalDancerManager.sharedInstance.isRentalDancer(dancerKey)) {
			ShowRentalDanceUI(dancerKey);
			return;
		} else {
			HideRentalDanceUI();
		}
	}

	private void UpdateRentalDancerInfo() {
		if(openMenu_flag) {
			var dancerKey = _DANCERSCROLLVIEW.GetComponent<ScrollBanner>().GetSelectedKey();
			if(RentalDancerManager.sharedInstance.isRentalDancer(dancerKey)) {
				// The remaining rental time is shown as minutes and seconds only, because
				// TimeSpan.Minutes drops whole hours. For example, 754 seconds gives "12:34", and
				// 1 hour 2 minutes 3 seconds gives "02:03". A value of -1 switches to the generic
				// rental text.
				long ticks = RentalDancerManager.sharedInstance.RentalRestPeriodTick(dancerKey);
				if(ticks != -1) {
					_RENTALTIME_LABEL.SetActive(false);
					_RENTALTIMEDURING_LABEL.SetActive(true);
					var label = _RENTALTIMEDURING_LABEL.GetComponent<UILabel>();
					System.TimeSpan ts = System.TimeSpan.FromTicks(ticks);
					var str = string.Format("{0}\n{1:00}:{2:00}", TextDefine.INFO_RENTALDANCER_ACTIVE, ts.Minutes, ts.Seconds);
					label.text = str;
				} else {
					_RENTALTIME_LABEL.SetActive(true);
					_RENTALTIMEDURING_LABEL.SetActive(false);
					var label = _RENTALTIME_LABEL.GetComponent<UILabel>();
					label.text = TextDefine.INFO_RENTALDANCER;
				}
			}
		}
	}
	
	public void SetExtraUI() {
		var dancerKey = _DANCERSCROLLVIEW.GetComponent<ScrollBanner>().GetSelectedKey();
		if(dancerKey == null) {
			return;
		}
	
		var dictCharacter = Resource00.sharedInstance.getResourceDictionary(Resource00Define.RESOURCE_CHARACTER, dancerKey);
		string extensionData = (string)JsonUtility.GetProperty(dictCharacter, Resource00Define.CHARACTER_EXTENSION_DATA);
		if(extensionData == "EXT_Miya-chan") {
			_MIYACHAN_Copyright_Label.SetActive(true);
			_MIYACHAN_Copyright_Label.GetComponent<UILabel>().text = TextDefine.EXT_MIYACHAN;
			_STATUS_TXT_Spr.GetComponent<UISprite>().spriteName = "F_MENU-txtbox_miyachan@2x";
		} else {
			_MIYACHAN_Copyright_Label.SetActive(false);
			_STATUS_TXT_Spr.GetComponent<UISprite>().spriteName = "F_MENU-txtbox@2x";
		}
	}

	//-------------------------------------------- Dialog
	public void ShowRentalDancerSelectDialog(string msg, string msgYes, string msgNo, System.Action<bool> func) {
		// Only one yes/no dialog can be pending, because showing another replaces the stored
		// callback before the window opens.
		FuncDialogSelected = func;
		_DialogWindow.SetActive(true);
		var label_dialog = _DialogWindow.transform.FindDeep("window_Label").GetComponent<UILabel>();
		label_dialog.text = msg;
		var label_button_yes = _ButtonYes.transform.FindDeep("Label").GetComponent<UILabel>();
		var label_button_no = _ButtonNo.transform.FindDeep("Label").GetComponent<UILabel>();
		label_button_yes.text = msgYes;
		label_button_no.text = msgNo;
	}
	private void eventDelegetOnClickYes() {
		// The window closes even when no callback is stored. The callback is not cleared, so it
		// stays in place until the next Show call replaces it.
		if (funcDialogSelected != null) {
			Debug.Log ("Dialog click Yes");
			funcDialogSelected(true);
		}
		_DialogWindow.SetActive(false);
	}
	
	private void eventDelegetOnClickNo() {
		if (funcDialogSelected != null) {
			Debug.Log ("Dialog click No");
			funcDialogSelected(false);
		}
		_DialogWindow.SetActive(false);
	}
	
	//-------------------------------------------- Dialog
	public void ShowRentalDancerSubmitDialog(string msg, string msgClose, System.Action<bool> func){
		// Like the yes/no dialog, showing this one replaces the stored close callback.
		FuncDialogSubmited = func;
		_DialogSubWindow.SetActive(true);
		var label_dialog = _DialogSubWindow.transform.FindDeep("window_Label").GetComponent<UILabel>();
		label_dialog.text = msg;
		var label_button_close = _ButtonClose.transform.FindDeep("Label").GetComponent<UILabel>();
		label_button_close.text = msgClose;
	}

	private void eventDelegetOnClickSubmit() {
		if (funcDialogSubmited != null) {
			Debug.Log ("Dialog click Close");
			funcDialogSubmited(true);
		}
		_DialogSubWindow.SetActive(false);
	}

	void OnGUI (){
		if (openMenu_flag) {
		}	
	}
}
