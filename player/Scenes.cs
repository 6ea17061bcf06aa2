// The start's scene list: for each scene that the game's code loads, only the objects that the code finds
// there (by name, by type or through an inspector field), with the project's own components and the
// prefabs from Assets/Resources. Unity would build these from its scene files; they are not rebuilt.
using System;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static class Scenes
	{
		public const string Boot = "Initializer";
		public const string Tutorial = "01Tutrial";
		public const string Information = "03Information";

		/// <summary>The stage scenes: each stage's "Scene Name" in the catalogue.</summary>
		public static string[] StageScenes() { return ResourceData.GetStageResourceData("Scene Name"); }

		public static bool Build(string name)
		{
			// the analytics plug-in's object lives for the run from the first scene, where its session starts
			if (UnityEngine.Object.FindObjectOfType<GoogleAnalyticsV4>() == null)
			{
				Add("GoogleAnalyticsV4", typeof(GoogleAnalyticsV4));
				GAManager.sharedInstance.StartGA();
			}
			switch (name)
			{
				case Program.TitleScene: BuildTitle(); return true;
				case Tutorial: BuildTutorial(); return true;
				case Boot: Add("Initializer", typeof(Initializer)); return true;
				case Information: BuildInformation(); return true;
			}
			if (StageScenes().Contains(name)) { BuildStage(name); return true; }
			return false;
		}

		static GameObject Add(string name, params Type[] components)
		{
			var go = new GameObject(name);
			foreach (var c in components) go.AddComponent(c);
			return go;
		}

		/// <summary>A button that calls a method of target when clicked (NGUI's UIButton with its inspector callback).</summary>
		static GameObject Button(string name, MonoBehaviour target, string method, bool passButton = false)
		{
			var go = Add(name, typeof(UISprite), typeof(BoxCollider), typeof(UIButton));
			var call = new EventDelegate(target, method);
			if (passButton) call.parameters = new[] { new EventDelegate.Parameter(go.GetComponent<UIButton>()) };
			go.GetComponent<UIButton>().onClick.Add(call);
			return go;
		}

		static void BuildInformation()
		{
			var info = Add("Infomation Root", typeof(UIInfo)).GetComponent<UIInfo>();
			Add("ForbiddenPanel", typeof(UISprite), typeof(BoxCollider));
			Add("Fade", typeof(Fade));
			foreach (var page in new[] { "privacypolicy", "message", "howto", "others", "FAQ", "copyright", "backInfo", "closeButton" })
				Button(page + "_btn", info, "click_" + page);
			Button("lobiPlay_btn", info, "click_lobiPlay", true);
			var site = Add("Site_btn", typeof(OpenBrowser));
			Button("Site_href_btn", site.GetComponent<OpenBrowser>(), "click_href");
		}

		static void BuildTitle()
		{
			Add("TitleScne", typeof(TitleScne));
			// the shaders that Formation finds by name for the dancers' materials, kept from the first scene on
			Add("Shaders", typeof(DependanceShaders), typeof(DontDestroyGameObject)).GetComponent<DependanceShaders>().shaderList = new[] { Shader.Find("Standard") };
			Add("Title", typeof(GUITexture), typeof(Title));
			Add("Fade", typeof(Fade));
		}

		static void BuildTutorial()
		{
			Add("TutorialScene", typeof(TutorialScene));
			for (int i = 0; i < 3; i++) Add("Sprite_" + i, typeof(UISprite)).GetComponent<UISprite>().spriteName = "tutorial_" + i;
			Add("Fade", typeof(Fade));
		}

		/// <summary>The HUD whose Setup has been wired: it persists, so its Setup runs once, on the first stage.</summary>
		static UIManager s_HudSetUp;

		static void BuildStage(string name)
		{
			var camera = Add("Main Camera", typeof(Camera), typeof(AudioListener), typeof(LobiRecScene));
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 1.0f, -4.0f);
			camera.transform.LookAt(new Vector3(0f, 0.6f, 0f));

			var mainScene = Add("MainScene", typeof(MainScene)).GetComponent<MainScene>();
			if (s_HudSetUp != UIManager.sharedInstance)
			{
				s_HudSetUp = UIManager.sharedInstance;
				// Setup finds the loading window and the dialogs while they are active; they are hidden right after
				foreach (var method in new[] { "Setup", "HideIndicator", "eventDelegetOnClickNo", "eventDelegetOnClickSubmit" })
					mainScene.onStart.Add(new EventDelegate(s_HudSetUp, method));
			}

			var loader = Add("Loader", typeof(Loader)).GetComponent<Loader>();
			loader.prefabBaseLoader = Resources.Load<GameObject>("BaseLoader");
			loader.prefabBGMPlayer = Resources.Load<GameObject>("BGMPlayer");
			loader.prefabSE = Resources.Load<GameObject>("SE");
			loader.prefabSAManager = Resources.Load<GameObject>("SAManager");
			loader.prefabDancers = Resources.Load<GameObject>("Dancers");
			loader.prefabPostUserInfo = Resources.Load<GameObject>("PostUserInfo");

			var touch = Add("TouchManager", typeof(TouchManager)).GetComponent<TouchManager>();
			var gestures = touch.recognizers;
			// overUI set: these gestures start only off the HUD's buttons (TouchManager's CommonStart); swipes
			// start on them (the toolbar changes the dancer, an upward swipe on REC_PLAY_btn opens Lobi Play)
			foreach (TouchRecognizerBase g in new TouchRecognizerBase[] { gestures.tapSingleRecognizer, gestures.longPressRecognizer, gestures.panRecognizer, gestures.pinchRecognizer })
				g.overUI = true;
			gestures.pinchRecognizer.numberOfFingers = 2;
			gestures.panRecognizer.delay = 0.2f;
			gestures.swipeRecognizer.receptionTime = 0.3f;
			gestures.swipeRecognizer.onSwipeLeft.Add(new EventDelegate(touch, "ChangePreviousDancer"));
			gestures.swipeRecognizer.onSwipeRight.Add(new EventDelegate(touch, "ChangeNextDancer"));
			gestures.swipeRecognizer.onSwipeUp.Add(new EventDelegate(touch, "PresentLobiPlay"));

			var music = Add("PlayManager", typeof(AudioSource), typeof(PlayManager));
			music.GetComponent<AudioSource>().playOnAwake = false;

			Add("Fade", typeof(Fade));
			var touchSprite = Add("TouchSprite", typeof(Animator), typeof(TouchSpriteController));
			touchSprite.GetComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/TouchSprite");
			var touchCamera = Add("Touch Camera", typeof(Camera)).GetComponent<Camera>();
			touchCamera.depth = 2;
			touchCamera.orthographic = true;
			Add("AdfurikunMovieRewardUtility", typeof(AdfurikunMovieRewardUtility));
			Add("AdfurikunManager", typeof(AdfurikunManager));
			Add("MessageDispatcher", typeof(MessageDispatcher));
			Add("ReleasePause", typeof(ReleasePause));

			var floor = Add("Floor", typeof(MeshRenderer));
			var shadow = Add("ShadowFixed", typeof(ShadowFixed)).GetComponent<ShadowFixed>();
			shadow.target = floor.GetComponent<Renderer>();
			shadow.cube = Add("ShadowCube");

			BuildCameraRig();
			BuildDebug();
			// the stage's own props (Assets/Resources/Stages/<scene>.prefab): the sky and the fireworks of the live, the
			// camera picture of AR, the music-reactive set of the equalizer
			UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Stages/" + name));
		}

		/// <summary>
		/// The debug tools: the on-screen console with its button (the GUI button "Console:False"), its test buttons, the
		/// touch logger, a capsule fitted to the first dancer's collider, a collider's measured bounds (on the Ignore
		/// Raycast layer, out of the taps' way), and the memory overlay, which keeps its object across loads
		/// (DontDestroyOnLoad), so it is made once.
		/// </summary>
		static void BuildDebug()
		{
			var debug = Add("Debug", typeof(GUIConsole), typeof(GUIConsoleButton), typeof(DebugTouch), typeof(GUIConsoleTest));
			var capsule = Add("Capsule", typeof(MeshRenderer), typeof(TestCapsule));
			capsule.GetComponent<TestCapsule>().isVisible = true;
			capsule.transform.parent = debug.transform;
			var bounds = Add("Bounds", typeof(BoxCollider), typeof(TestBounds));
			bounds.layer = 2;
			bounds.transform.parent = debug.transform;
			if (UnityEngine.Object.FindObjectOfType<DebugMemory>() == null)
				Add("DebugMemory", typeof(DebugMemory)).GetComponent<DebugMemory>().isDebug = true;
		}

		/// <summary>
		/// The camera rig that CameraController finds by name (FindObjectsOfType of PathBase and Camera; names are
		/// unique): one shot a path kind, each looking at the dancers (the InCameraPath on "Dancers", made by Loader) or
		/// at a path of its own, then CameraSequencer with the shots as its data. The shots are built first, so their
		/// Start has found the paths when the sequencer's Start sends StartController. They stand on +z, the side the
		/// dancers face (FaceTrackCamera turns a head only to a camera in front).
		/// </summary>
		static void BuildCameraRig()
		{
			var bezier = Add("Bezier Path", typeof(BezierPath)).GetComponent<BezierPath>();
			bezier.beziers = new[]
			{
				new Bezier(new Vector3(-2.5f, 1.4f, 3f), new Vector3(-3f, 1.4f, 2.5f), new Vector3(-2f, 1.4f, 3.5f)),
				new Bezier(new Vector3(0f, 1.1f, 3.8f), new Vector3(-1.2f, 1.1f, 3.8f), new Vector3(1.2f, 1.1f, 3.8f)),
				new Bezier(new Vector3(2.5f, 1.4f, 3f), new Vector3(2f, 1.4f, 3.5f), new Vector3(3f, 1.4f, 2.5f)),
			};
			bezier.speed = 1.5f;
			var linear = Add("Linear Path", typeof(LinearPath)).GetComponent<LinearPath>();
			linear.start = new Vector3(-1.5f, 0.6f, 2.5f);
			linear.end = new Vector3(1.5f, 1.2f, 2.5f);
			linear.wrap = PathWrapMode.PingPong;
			linear.speed = 0.5f;
			var arc = Add("Arc Path", typeof(ArcPath)).GetComponent<ArcPath>();
			arc.transform.position = new Vector3(0f, 1.2f, 0f);
			arc.radius = 3f;
			arc.start = 45f;
			arc.end = 135f;
			arc.wrap = PathWrapMode.PingPongSmooth;
			var still = Add("Fixed Path", typeof(FixedPath));
			still.transform.position = new Vector3(0f, 0.9f, 2f);
			still.GetComponent<FixedPath>().time = 4f;
			Add("Stage Centre", typeof(FixedPath)).transform.position = new Vector3(0f, 0.8f, 0f);

			var sequencer = new GameObject("CameraSequencer");
			var data = new[]
			{
				Shot(sequencer, "Bezier Shot", "Bezier Path", "Dancers", CameraSequencerData.Condition.IsFinished),
				Shot(sequencer, "Linear Shot", "Linear Path", "Stage Centre", CameraSequencerData.Condition.IsLoopCountGreaterEqual),
				Shot(sequencer, "Arc Shot", "Arc Path", "Dancers", CameraSequencerData.Condition.IsLooped),
				Shot(sequencer, "Fixed Shot", "Fixed Path", "Dancers", CameraSequencerData.Condition.IsFinished),
			};
			data[0].onlyFirst = true;
			data[1].loopCount = 1;
			data[3].probability = 50;
			var cameraSequencer = sequencer.AddComponent<CameraSequencer>();
			cameraSequencer.isLoop = true;
			cameraSequencer.sequencerData = data;
		}

		/// <summary>A shot: a CameraController (with PauseCamera, which holds it while the music is stopped) moving the
		/// main camera along one path while it looks at a point of another.</summary>
		static CameraSequencerData Shot(GameObject parent, string name, string position, string target, CameraSequencerData.Condition condition)
		{
			var shot = Add(name, typeof(CameraController), typeof(PauseCamera));
			shot.transform.parent = parent.transform;
			var controller = shot.GetComponent<CameraController>();
			controller.cameraPositionName = position;
			controller.cameraTargetName = target;
			controller.controlledCameraName = "Main Camera";
			return new CameraSequencerData { name = name, controller = controller, condition = condition };
		}
	}
}
