using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The components that prefabs and scenes hold: attached with their fields set, they do their work.</summary>
	[Collection("engine")]
	public class ComponentTests
	{
		static Transform Bone(string name, Transform parent, float x, float y, float z = 0f)
		{
			var t = new GameObject(name).transform;
			t.parent = parent;
			t.localPosition = new Vector3(x, y, z);
			return t;
		}

		/// <summary>An inactive dancer (activate it once its parts are set): humanoid bones and the dancers' animator controller.</summary>
		static GameObject Dancer()
		{
			var d = new GameObject("Dancer");
			d.SetActive(false);
			var hips = Bone("Hips", d.transform, 0, 0.5f);
			Bone("Head", hips, 0, 0.4f);
			foreach (var side in new[] { "Left", "Right" })
			{
				float x = side == "Left" ? -0.1f : 0.1f;
				Bone(side + "UpperArm", hips, x, 0.3f);
				Bone(side + "Hand", hips, 4 * x, 0.3f);
				Bone(side + "Toes", Bone(side + "Foot", hips, x, -0.45f), 0, -0.03f, 0.06f);
			}
			d.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animation/Dancer");
			return d;
		}

		static void Dance(GameObject dancer)
		{
			var a = dancer.GetComponent<Animator>();
			a.SetBool("isDance", true);
			a.Play("Dance");
		}

		static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " != " + actual); }

		static Camera MainCamera(Vector3 position)
		{
			var cam = new GameObject("Main Camera").AddComponent<Camera>();
			cam.tag = "MainCamera";
			cam.transform.position = position;
			return cam;
		}

		[Fact]
		public void ATailHangsToTheGroundAndBendsWhenItsRootMoves()
		{
			InProcess.Start();
			var d = Dancer();
			var body = new GameObject("Body").AddComponent<SkinnedMeshRenderer>();
			body.transform.parent = d.transform;
			d.AddComponent<Appearance>();
			var root = Bone("Tail", d.transform.Find("Hips"), 0, -0.05f, -0.1f);
			var bones = new[] { root, Bone("Tail1", root, 0, 0, -0.3f) };
			var tip = Bone("Tail2", bones[1], 0, 0, -0.3f);
			var tail = bones.Select((b, i) => { var t = b.gameObject.AddComponent<TailBone>(); t.child = i == 0 ? bones[1] : tip; t.boneAxis = new Vector3(0, 0, -1); t.ratio = 1f; return t; }).ToArray();
			d.AddComponent<TailManager>().tailBones = tail;
			var shape = d.AddComponent<TailBlendShape>();
			shape.meshRenderer = body; shape.target = tip; shape.ground = 0.2f; shape.ratio = 100f;
			d.SetActive(true);
			Engine.Run(6f);
			Assert.InRange(tip.position.y, 0.05f, 0.12f);
			Assert.True(body.GetBlendShapeWeight(0) > 5f);

			d.transform.position = new Vector3(1f, 0f, 0f);
			Engine.Frame();
			Assert.True(tip.position.x < 0.5f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void LipBonesOpenAndCloseWhileDancing()
		{
			InProcess.Start();
			var d = Dancer();
			var head = d.transform.Find("Hips/Head");
			var lips = d.AddComponent<LipSynching>();
			lips.upperLip = Bone("UpperLip", head, 0, 0.02f, 0.1f); lips.lowerLip = Bone("LowerLip", head, 0, -0.02f, 0.1f);
			var beak = d.AddComponent<LipSynching2>();
			beak.upperLip = Bone("UpperBeak", head, 0, 0.02f, 0.1f); beak.lowerLip = Bone("LowerBeak", head, 0, -0.02f, 0.1f);
			d.SetActive(true);
			Engine.Run(1f);
			Assert.Equal(Quaternion.identity, lips.lowerLip.localRotation);

			Dance(d);
			var angles = Enumerable.Range(0, 60).Select(i =>
			{
				Engine.Frame();
				return new[] { lips.upperLip, lips.lowerLip, beak.upperLip, beak.lowerLip }.Select(t => Mathf.Round(Mathf.DeltaAngle(0f, t.localEulerAngles.y))).ToArray();
			}).ToArray();
			foreach (int k in new[] { 0, 2 })
			{
				Assert.Contains(angles, a => a[k] == -5f && a[k + 1] == 5f);
				Assert.Contains(angles.Skip(30), a => a[k] == 0f && a[k + 1] == 0f);
			}
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void FeetAndLowHandsAreHeldByIKAndTheHeadTurnsToTheCameraAfterACut()
		{
			InProcess.Start();
			var cam = MainCamera(new Vector3(0f, 1f, 4f));
			var sequencer = new GameObject("CameraSequencer").AddComponent<CameraSequencer>();
			var d = Dancer();
			var feet = d.AddComponent<FootIKController>();
			feet.leftFoot = d.transform.Find("Hips/LeftFoot"); feet.rightFoot = d.transform.Find("Hips/RightFoot");
			d.AddComponent<HandIKController>().thickness = 1.1f;
			var face = d.AddComponent<FaceTrackCamera>();
			face.probably = 100;
			d.SetActive(true);
			d.transform.position = new Vector3(0f, 0.2f, 0f);
			Engine.Run(0.5f);
			var a = d.GetComponent<Animator>();
			Assert.Equal(new Vector3(-0.1f, 0f, 0f), a.GetIKPosition(AvatarIKGoal.LeftFoot));
			Assert.Equal(1f, a.GetIKPositionWeight(AvatarIKGoal.RightFoot));
			Assert.Equal(new Vector3(0.4f, 1.1f, 0f), a.GetIKPosition(AvatarIKGoal.RightHand));
			Assert.Equal(0f, a.lookAtWeight);

			sequencer.mode = CameraSequencer.CameraSequencerMode.Sequence;
			sequencer.current = 1;
			Engine.Run(0.5f);
			Assert.Equal(cam.transform.position, a.lookAtPosition);
			Assert.True(a.lookAtWeight > 0.3f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ARagdollAppearanceDropsInFromTheTopOfTheViewAndGetsUpOnTheGround()
		{
			InProcess.Start();
			MainCamera(new Vector3(0f, 1f, -4f));
			var d = Dancer();
			var hips = d.transform.Find("Hips");
			var body = hips.gameObject.AddComponent<Rigidbody>();
			hips.gameObject.AddComponent<SphereCollider>();
			var ragdoll = d.AddComponent<RagdollHelper>();
			d.AddComponent<AppearanceRagdoll>();
			d.AddComponent<SADanceBaseModifier>();
			d.SetActive(true);
			Engine.Frame();
			Assert.True(body.isKinematic);

			d.SendMessage("Prepare");
			Assert.Equal(1f + 4f * Mathf.Tan(30f * Mathf.Deg2Rad), d.transform.position.y, 2);
			Assert.True(ragdoll.ragdolled);
			Assert.False(d.GetComponent<Animator>().enabled);
			Assert.False(body.isKinematic);

			hips.position = new Vector3(0f, 0.2f, 0f);
			hips.rotation = Quaternion.Euler(-90f, 0f, 0f);
			ragdoll.ragdolled = false;
			Engine.Frame();
			Assert.Equal(0f, d.transform.position.y);
			Assert.True(body.isKinematic);
			Assert.True(d.GetComponent<Animator>().GetBool("triggerGetUpFromBack"));
			Engine.Run(1f);
			Assert.False(ragdoll.ragdolled);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ABoneChainFollowsItsReferenceAndStepsLeaveFootprints()
		{
			InProcess.Start();
			var reference = new GameObject("Reference").transform;
			var referenceChild = Bone("ReferenceChild", reference, 0, 1f);
			var chains = new[] { new GameObject("Chain"), new GameObject("Chain2") };
			chains[0].SetActive(false);
			foreach (var c in chains) Bone("Child", c.transform, 0, 1f);
			var interpolation = chains[0].AddComponent<InterpolationRotation>();
			interpolation.reference = reference;
			interpolation.Setup();
			chains[0].SetActive(true);
			chains[1].AddComponent<SlerpRotation>().reference = reference;
			var footprint = new GameObject("Footprint");
			footprint.transform.position = new Vector3(0f, -10f, 0f);
			var d = Dancer();
			d.AddComponent<CreateFootprint>().footprint = footprint;
			d.SetActive(true);
			Engine.Frame();
			reference.localRotation = Quaternion.Euler(0f, 0f, 40f);
			referenceChild.localRotation = Quaternion.Euler(0f, 0f, 20f);
			Engine.Run(1f);
			Assert.Equal(40f, chains[0].transform.localEulerAngles.z, 1);
			Assert.Equal(20f, chains[0].transform.GetChild(0).localEulerAngles.z, 1);
			Assert.InRange(chains[1].transform.localEulerAngles.z, 1f, 20f);

			d.transform.position = new Vector3(0f, 0f, 1f);
			Engine.Frame();
			var prints = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Footprint(Clone)").Select(t => t.position).OrderBy(p => p.x + p.z).ToArray();
			Assert.Equal(new[] { new Vector3(-0.1f, 0.01f, 0f), new Vector3(0.1f, 0.01f, 0f), new Vector3(-0.1f, 0.01f, 1f), new Vector3(0.1f, 0.01f, 1f) }, prints);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ADancersLooksAreDrawnFromItsSetsAndChangeWithTheDance()
		{
			InProcess.Start();
			new GameObject("Dancers").AddComponent<Formation>();
			var d = Dancer();
			var body = new GameObject("Body").AddComponent<SkinnedMeshRenderer>();
			body.transform.parent = d.transform;
			var plain = new Material(Shader.Find("Standard")) { name = "plain" };
			var shiny = new Material(Shader.Find("Standard")) { name = "shiny" };
			body.sharedMaterials = new[] { plain, plain };
			var appearance = d.AddComponent<Appearance>();
			d.AddComponent<ChangeTexture>().textureSets = new[] { new TextureSet { material = plain, ratio = 0 }, new TextureSet { material = shiny, isSpecular = true } };
			var scroll = d.AddComponent<ScrollNormal>();
			var bodyType = d.AddComponent<ChangeBodyType>();
			bodyType.meshRenderer = body;
			bodyType.bodyTypes = new[] { new BodyTypeData { isFat = true, size = 1.2f } };
			bodyType.bodyTypeBlends = new[] { new BodyTypeBlend { fat = 50f, fatIdle = 80f } };
			var blink = d.AddComponent<AnimateTexture>();
			blink.targetRenderer = body; blink.index = 1; blink.intervalMin = blink.intervalMax = 0.2f;
			blink.animateTextureData = new[] { new AnimateTextureData { offset = new Vector2(0.5f, 0f), time = 0.2f } };
			d.AddComponent<ShowController>().showEvents = new[] { new ShowEvent { t = 0.5f, isShow = false }, new ShowEvent { t = 1f, isShow = true } };
			var eyes = new GameObject("Eyes");
			eyes.transform.parent = d.transform;
			eyes.SetActive(false);
			var showEyes = d.AddComponent<ShowTyrannosaurusEyes>();
			showEyes.eyes = eyes; showEyes.probability = 100;
			var hand = d.transform.Find("Hips/LeftHand");
			var star = Bone("Star", hand, 0, 0).gameObject.AddComponent<RotateElbowStar>();
			d.SetActive(true);
			Engine.Frame();
			Assert.Equal("shiny", body.sharedMaterial.name);
			Assert.Same(shiny, scroll.normalMaterial);
			Assert.Equal(Vector3.one * 1.2f, appearance.actualScale);
			Assert.Equal(80f, body.GetBlendShapeWeight(0));
			Assert.True(eyes.activeSelf);

			appearance.isOver = true;
			Dance(d);
			Engine.Run(0.3f);
			Assert.Equal(50f, body.GetBlendShapeWeight(0));
			Assert.False(body.enabled);
			Assert.Equal(new Vector2(0.5f, 0f), body.materials[1].GetTextureOffset("_MainTex"));
			Engine.Run(0.5f);
			Assert.True(body.enabled);

			float spin = star.transform.localEulerAngles.x;
			for (int i = 0; i < 10; i++) { hand.position += new Vector3(0.05f, 0f, 0f); Engine.Frame(); }
			Assert.InRange(star.transform.localEulerAngles.x - spin, 9f, 10.1f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		static GameObject Prop(string path) { return Player.Commands.Find(path, true); }
		static T Prop<T>(string path) where T : Component { return Prop(path).GetComponent<T>(); }

		/// <summary>The live's sky: meteors cross it and burn out, the UFO shows on its dome trailing sparks, the stars blink, the balloon bobs; boards stand on a circle, and the opening firework, its sparks and its smoke go out.</summary>
		[Fact]
		public void TheLivesSkyHasMeteorsAUfoBlinkingStarsAndABobbingBalloonAndItsOpeningFireworkBurnsOut()
		{
			InProcess.Stage("Live", 0.1f);
			var sky = Prop("Meteors").transform;
			var stars = Prop<Renderer>("Stars").material;
			var balloon = Prop("Balloon").transform;
			var ufo = Prop<Renderer>("UFO");
			var heights = new System.Collections.Generic.List<float>();
			var amounts = new System.Collections.Generic.HashSet<float>();
			for (int i = 0; i < 600 && (sky.childCount == 0 || !ufo.enabled); i++) { Engine.Frame(); heights.Add(balloon.position.y); amounts.Add(stars.GetFloat("_Amount")); }
			var meteor = sky.GetChild(0);
			Assert.InRange(meteor.GetComponent<TrailRenderer>().startWidth, 0.09f, 0.2f);
			var from = meteor.localPosition;
			Engine.Frame();
			Assert.Equal(from + meteor.GetComponent<MeteorBody>().speed, meteor.localPosition);
			Assert.Equal(17.5f, ufo.transform.position.magnitude, 2);
			Assert.InRange(Mathf.Asin(ufo.transform.position.y / 17.5f) * Mathf.Rad2Deg, 22.4f, 67.6f);
			Assert.True(Prop<ParticleSystem>("UFO/Trail").particleCount > 0);
			Assert.True(amounts.Count > 10 && amounts.All(a => a >= 1f && a <= 3f));
			Assert.True(heights.Max() - heights.Min() > 0.05f && heights.Max() <= 6f);
			var alcor = Prop("Alcor");
			if (alcor.activeSelf) Near((Camera.main.transform.position - alcor.transform.position).normalized, alcor.transform.forward);   // shown one time in three

			var mesh = Prop<MeshFilter>("Boards").mesh;
			Assert.Equal(4, mesh.subMeshCount);
			Assert.All(mesh.vertices, v => { Assert.Equal(12f, new Vector2(v.x, v.z).magnitude, 3); Assert.InRange(v.y, 1.79f, 4.21f); });
			Assert.NotNull(Prop<ShootFirework>("Fireworks").fireworkPrefab.GetComponent<Firework>());
			Engine.Run(3.5f);
			Assert.True(meteor == null);
			Assert.True(Prop("Fireworks/Firework") == null);
			Assert.True(Prop("Fireworks/Sparks") == null);
			Assert.True(Prop("Fireworks/Smoke") == null);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>The equalizer's set: the music's level raises its bars, lights and sparks, drives its speakers and disc, and its lights and camera follow a drifting point.</summary>
		[Fact]
		public void TheEqualizersSetFollowsTheMusicAndItsLightsAndCameraFollowADriftingPoint()
		{
			InProcess.Stage("equalizerW");
			Assert.True(Prop("StartSync") == null);   // gone once the formation was done
			var source = Object.FindObjectOfType<SAManager>().GetComponent<SAAbstractDataSource>();
			source.enabled = false;
			source.current = 0.1f;
			Engine.Frame();
			source.current = 0.6f;
			InProcess.Frames(2);
			Assert.Equal(new[] { 0.6f, 0.6f, 0.6f, 1f }, Enumerable.Range(0, 4).Select(i => Prop("Equalizer/Bar" + i).transform.localScale.y));
			Assert.Equal(0.6f, Prop<Light>("Beat Light").intensity);
			Assert.Equal(0.6f, Prop<Renderer>("Panel").material.color.g, 3);
			Assert.Equal(6, Prop<ParticleSystem>("Sparks").particleCount);
			Assert.InRange(Prop<ParticleEmitter>("Old Sparks").particleCount, 10, 20);
			Assert.Equal(0.6f, Prop<Animation>("Disc")["Spin"].speed);
			var woofer = Prop<Animator>("Woofer");
			Assert.Equal(0.6f, woofer.speed);
			Assert.Equal(0.6f, woofer.GetFloat("level"));
			Assert.Equal(0.4f, Prop<Animator>("Speaker").speed, 3);   // the beat turned the speaker's modifier over

			var drift = Prop("Focus/Drift").transform;
			var start = drift.position;
			Engine.Run(3f);
			Assert.NotEqual(start, drift.position);
			Near((Camera.main.transform.position - Prop("Equalizer").transform.position).normalized, Prop("Equalizer").transform.forward);
			Assert.True(Vector3.Angle(Prop("Spotlight").transform.forward, drift.position - Prop("Spotlight").transform.position) < 10f);
			var follow = Prop("Follow Light").transform.position - drift.position;
			Assert.Equal(3f, new Vector2(follow.x, follow.z).magnitude, 1);
			var sub = Prop<Camera>("Sub Camera");
			Assert.True(Vector3.Angle(sub.transform.forward, drift.position + Vector3.up - sub.transform.position) < 1f);
			Vector3 tl = Camera.main.WorldToScreenPoint(Prop("Panel/TopLeft").transform.position), br = Camera.main.WorldToScreenPoint(Prop("Panel/BottomRight").transform.position);
			Assert.Equal(new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height), sub.rect);
			Assert.False(GL.wireframe);
			var ball = Prop<Rigidbody>("Gravity Sphere/Ball");
			Assert.True(ball.velocity.x < 0f && ball.velocity.y < 0f);
			Prop("Panel/TopLeft").SetActive(false);
			Engine.Frame();
			Assert.False(sub.enabled);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>AR shows the device camera's picture on an upright board that turns to the camera within its range, hides its stage set, and spins a cube.</summary>
		[Fact]
		public void ARShowsTheCameraPictureOnABoardTurnedToTheCameraHidesItsSetAndSpinsACube()
		{
			InProcess.Stage("AR");
			var board = Prop("WebCam").transform;
			var picture = board.GetComponent<Renderer>().material.mainTexture as WebCamTexture;
			Assert.True(picture.isPlaying);
			Assert.Equal(512, picture.width);
			var toCamera = Camera.main.transform.position - board.position;
			Near(new Vector3(toCamera.x, 0f, toCamera.z).normalized, board.forward);
			board.position = new Vector3(30f, 1.5f, 0f);
			Engine.Frame();
			Assert.Equal(225f, board.eulerAngles.y, 2);
			Assert.False(Prop<Renderer>("Stage/Set").enabled);
			var cube = Prop("Cube").transform;
			var turn = cube.rotation;
			Engine.Frame();
			Assert.True(Quaternion.Angle(turn * Quaternion.Euler(1f, 5f, 3f), cube.rotation) < 0.01f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// From the title on, the shaders are kept; the stage's debug tools move with the arrow keys, measure a collider and fit a capsule
		/// to a dancer that was there first; the console's test buttons answer a tap at their place and a click of a caption that the
		/// console's filters show too; the HUD's dancer arrows repeat while held and the rental panel lists the shop's dancers.
		/// </summary>
		[Fact]
		public void TheDebugToolsAnswerKeysTapsAndClicksAndTheHudsDancerArrowsRepeatWhileHeld()
		{
			InProcess.Start();
			PlayerPrefs.SetInt("introduction", 0);
			Engine.LoadScene(Player.Program.TitleScene);
			Engine.Run(1f);
			Engine.LoadScene("equalizerW");
			Engine.Run(3f);
			Assert.Equal(new[] { Shader.Find("Standard") }, Prop<DependanceShaders>("Shaders").shaderList);
			InProcess.Do("key UpArrow; key RightArrow");
			Near(new Vector3(0.1f, 0f, 0.1f), Prop("Debug").transform.position);
			var bounds = Prop<TestBounds>("Debug/Bounds");
			Near(new Vector3(0.1f, 0f, 0.1f), bounds.boundsA.center);
			Assert.Equal(Vector3.one, bounds.actualSize);
			Assert.False(Prop<Renderer>("Debug/Capsule").enabled);   // no dancer yet at its first frame: it stays off

			InProcess.Do("click Console:False; click Error");
			Engine.Frame();
			Assert.Contains("Log:0", GUI.LastTexts);                  // the test button's error, under the console's Error filter
			InProcess.Do("tap " + (Screen.width - 50) + " " + (Screen.height - 150) + "; click Warning");
			Engine.Frame();
			Assert.Equal(new[] { "Log:1", "Log:2" }, GUI.LastTexts.Where(t => t.StartsWith("Log:")));

			var shop = Prop("Menu_Extension_Panel/Shop_ScrollView").transform;
			Assert.Equal(new[] { "item0 Bulldog select_Bulldog" }, shop.Cast<Transform>().Select(t => t.name + " " + t.GetComponentInChildren<UILabel>(true).text + " " + t.GetComponent<UISprite>().spriteName));
			InProcess.Do("click BT_MENU_btn; wait 1");
			var dancers = Prop<ScrollBanner>("Dancer_ScrollView");
			int page = dancers.nowBanner;
			var next = Prop("Dancer_Next_btn");
			next.SendMessage("OnPress", true);                          // as UICamera presses it (the placeholder banners lie over the arrow)
			Engine.Run(2f);
			next.SendMessage("OnPress", false);
			Engine.Run(1f);
			Assert.Equal(page + 2, dancers.nowBanner);

			Engine.LoadScene("Live");
			Engine.Run(1f);
			var body = Formation.sharedInstance.GetComponentInChildren<CapsuleCollider>();
			Near(body.transform.position + body.transform.rotation * body.center, Prop("Debug/Capsule").transform.position);
			Assert.True(Prop<Renderer>("Debug/Capsule").enabled);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
