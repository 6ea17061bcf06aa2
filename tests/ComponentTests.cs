using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The components that prefabs and scenes hold: attached with their fields set, they do their work.</summary>
	[Collection("engine")]
	public class ComponentTests
	{
		static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " != " + actual); }

		static Formation F { get { return Formation.sharedInstance; } }

		/// <summary>The formation of a character chosen as the menu chooses it, after some seconds of frames.</summary>
		static GameObject[] Choose(string key, float seconds = 1f)
		{
			F.SendMessage("SetMainCharacterKey", key);
			F.SendMessage("SetFormation", FormationFlag.UpdateDancer);
			Engine.Run(seconds);
			return F.dancers;
		}

		/// <summary>Shakes the formation on (each shake draws the dancers' looks again) until done holds.</summary>
		static GameObject[] ShakeUntil(System.Func<GameObject[], bool> done)
		{
			var d = F.dancers;
			for (int seed = 0; !done(d) && seed < 50; seed++)
			{
				Random.InitState(seed);
				F.SendMessage("SetFormationShake");
				Engine.Run(1f);
				d = F.dancers;
			}
			Assert.True(done(d));
			return d;
		}

		static Renderer Body(GameObject dancer) { return dancer.transform.Find("Body").GetComponent<Renderer>(); }

		static bool Shows(GameObject dancer, string part) { return dancer.transform.Find(part).gameObject.activeSelf; }

		[Fact]
		public void ATailHangsPressesItsBlendShapesAndBendsWhenItsRootMoves()
		{
			using (var server = new ServerRun("[{\"app_code\":\"Bulldog0000\"}]"))
			{
				InProcess.Stage(serverUrl: server.Url);
				// the rented Bulldog: its tail stands out behind and bends when its root moves; a shake may draw its fat body, heavier while idle
				RentalDancerManager.sharedInstance.SetRentalActive("Bulldog0000");
				var dog = Choose("Bulldog0000", 3f)[0];
				var end = dog.transform.Find("Tail/Tail1/TailEnd");
				Assert.True(dog.transform.Find("Tail").position.z - end.position.z > 0.25f);
				dog.transform.position += Vector3.right;
				Engine.Frame();
				Assert.True(end.position.x < dog.transform.position.x - 0.1f);
				dog = ShakeUntil(d => d[0].GetComponent<Appearance>().actualScale.x > 1f)[0];
				Assert.Equal(80f, ((SkinnedMeshRenderer)Body(dog)).GetBlendShapeWeight(0));
			}

			// the Parakeet's tail: while it pops in, the tip low by the floor presses the body's first blend shape
			var p = Choose("Parakeet0000")[0];
			Transform root = p.transform.Find("Tail"), tip = root.Find("Tail1/TailEnd");
			var body = (SkinnedMeshRenderer)Body(p);
			Assert.True(body.GetBlendShapeWeight(0) > 10f);
			Assert.True(root.position.y - tip.position.y > 0.2f * p.transform.lossyScale.x);   // growing, the tail hangs by its size
			// the thorns' shapes rise and fall at random while the tip turns
			float turn = tip.localEulerAngles.z;
			var thorns = Enumerable.Range(0, 30).Select(i => { Engine.Frame(); return body.GetBlendShapeWeight(2); }).ToArray();
			Assert.True(thorns.Distinct().Count() > 10 && thorns.Max() > 50f && thorns.All(w => w >= 0f && w <= 100f));
			Assert.Equal(90f, Mathf.DeltaAngle(turn, tip.localEulerAngles.z), 1);
			Engine.Run(2f);
			Assert.True(tip.position.y < root.position.y - 0.1f);

			// dancing, each frame starts from the rest pose: the tail stands out behind, and bends when its root moves
			InProcess.Do("click PLAY_PLAY_btn; wait 1");
			Assert.True(root.position.z - tip.position.z > 0.25f);
			Assert.True(body.GetBlendShapeWeight(0) < 1f);
			p.transform.position += Vector3.right;
			Engine.Frame();
			Assert.True(tip.position.x < p.transform.position.x - 0.1f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void LipBonesOpenAndCloseWhileDancing()
		{
			// a loud song, so that the dancers' animators run
			string song = Path.Combine(InProcess.Start(), "loud.mp3");
			Mp3.Write(song, 8f, true);
			PlayerPrefs.SetInt("introduction", 0);
			Engine.LoadScene("equalizerW");
			Engine.Run(3f);
			InProcess.PlaySong(song);
			foreach (var (key, upper, lower) in new[] { ("Frog0000", "UpperLip", "LowerLip"), ("Parakeet0000", "UpperBeak", "LowerBeak") })
			{
				var d = Choose(key)[0];
				Transform[] lips = { d.transform.Find(upper), d.transform.Find(lower) };
				var angles = Enumerable.Range(0, 45).Select(i =>
				{
					Engine.Frame();
					return lips.Select(t => Mathf.Round(Mathf.DeltaAngle(0f, t.localEulerAngles.y))).ToArray();
				}).ToArray();
				Assert.Contains(angles, a => a[0] == -5f && a[1] == 5f);
				Assert.Contains(angles.Skip(20), a => a[0] == 0f && a[1] == 0f);
			}
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void FeetAndLowHandsAreHeldByIKAndTheHeadTurnsToTheCameraAfterACut()
		{
			InProcess.Stage();
			var crab = Choose("Crab0000")[0];
			var a = crab.GetComponent<Animator>();
			crab.transform.position = new Vector3(0f, -0.5f, 0f);
			Engine.Frame();
			foreach (var side in new[] { "Left", "Right" })
			{
				var foot = a.GetBoneTransform(side == "Left" ? HumanBodyBones.LeftFoot : HumanBodyBones.RightFoot).position;
				var hand = a.GetBoneTransform(side == "Left" ? HumanBodyBones.LeftHand : HumanBodyBones.RightHand).position;
				Assert.Equal(new Vector3(foot.x, 0f, foot.z), a.GetIKPosition(side == "Left" ? AvatarIKGoal.LeftFoot : AvatarIKGoal.RightFoot));
				Assert.Equal(new Vector3(hand.x, 0.1f, hand.z), a.GetIKPosition(side == "Left" ? AvatarIKGoal.LeftHand : AvatarIKGoal.RightHand));
			}
			Assert.Equal(1f, a.GetIKPositionWeight(AvatarIKGoal.RightFoot));

			// the shots move on while the music plays
			InProcess.Click("PLAY_PLAY_btn");
			for (int i = 0; i < 600 && a.lookAtWeight <= 0.3f; i++) Engine.Frame();
			Assert.True(Vector3.Distance(Camera.main.transform.position, a.lookAtPosition) < 0.1f);
			Assert.True(a.lookAtWeight > 0.3f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ADancerMayEnterWithItsOwnEffectAndDanceOrDropInAsARagdoll()
		{
			InProcess.Stage();
			// the thunder gods: Kami's own entrance effect above it, with its sound; Nari gets the stage's
			var d = Choose("KamiNari0000", 0.5f);
			var effects = GameObject.Find("Root Effect").transform.Cast<Transform>().ToArray();
			Assert.Equal(new[] { "AppearanceSpecial1(Clone)", "Appearance(Clone)" }, effects.Select(t => t.name));
			Assert.Equal(d[0].transform.position + new Vector3(0f, 1.5f, 0f), effects[0].position);
			Assert.Equal("appearance_special1", Object.FindObjectOfType<SEManager>().GetComponent<AudioSource>().clip.name);

			// Fat Branevan dances Branevan's house in place of its catalogue's jazz
			var fat = Choose("Branevan_Fat0000")[0];
			Assert.Equal("d011_jazz01", ResourceData.GetCharacterDanceName("Branevan_Fat0000"));
			Assert.Equal("d001_house01", ((AnimatorOverrideController)fat.GetComponent<Animator>().runtimeAnimatorController)["dance"].name);

			// Branevan drops in limp from the top of the view and falls to the ground
			var b = Choose("Branevan0000")[0];
			var ragdoll = b.GetComponent<RagdollHelper>();
			Transform hips = b.transform.Find("Hips"), head = hips.Find("Spine/Chest/Neck/Head");
			Assert.True(ragdoll.ragdolled);
			Assert.True(b.transform.position.y > 2f);
			Assert.False(b.GetComponent<Animator>().enabled);
			Assert.False(hips.GetComponent<Rigidbody>().isKinematic);
			// its head's joint only turns: the head keeps its place and a fast swing is damped
			var skull = head.GetComponent<Rigidbody>();
			head.localPosition += Vector3.up;
			skull.velocity = Vector3.right;
			Engine.Frame();
			Assert.Equal(new Vector3(0f, 0.08f, 0f), head.localPosition);
			Assert.True(skull.velocity.x < 1f);
			Engine.Run(4f);
			Assert.Equal(0f, b.transform.position.y);

			// while a song plays: once its appearance is over it gets up, back to the animator, and dances to the song
			string song = Path.Combine(Application.persistentDataPath, "loud.mp3");
			Mp3.Write(song, 60f, true);
			InProcess.PlaySong(song);
			var animator = b.GetComponent<Animator>();
			for (int i = 0; i < 3000 && !animator.enabled; i++) Engine.Frame();
			Assert.False(b.GetComponent<Appearance>().enabled);
			Engine.Frame();
			Assert.True(hips.GetComponent<Rigidbody>().isKinematic);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("GetUpFromBelly"));
			Engine.Run(2f);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Dance"));
			Engine.Run(3f);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Dance"));
			Assert.False(ragdoll.ragdolled);
			Assert.True(animator.speed * animator.GetFloat("danceSpeed") > 0.5f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ABoneChainFollowsItsReferenceAndStepsLeaveFootprints()
		{
			InProcess.Stage();
			// the Alpaca's right ear mirrors the left joint by joint; the tuft on its head follows the neck part way
			var head = F.dancers[0].transform.Find("Hips/Spine/Chest/Neck/Head");
			Transform left = head.Find("LeftEar"), right = head.Find("RightEar");
			left.localRotation = Quaternion.Euler(0f, 10f, 20f);
			left.GetChild(0).localRotation = Quaternion.Euler(0f, 0f, 30f);
			head.parent.localRotation = Quaternion.Euler(30f, 0f, 0f);
			Engine.Run(1f);
			Assert.Equal(new[] { -10f, -20f, -30f }, new[] { right.localEulerAngles.y, right.localEulerAngles.z, right.GetChild(0).localEulerAngles.z }.Select(x => Mathf.Round(Mathf.DeltaAngle(0f, x))));
			Assert.InRange(head.Find("Hair").localEulerAngles.x, 1f, 29f);

			// the crown of the Beetles' lead sits on its head
			Choose("Beetle0000");
			var lead = ShakeUntil(d => d[0].name.StartsWith("prefab_Beetle") && Shows(d[0], "Crown"))[0];
			Near(lead.transform.Find("Hips/Spine/Chest/Neck/Head/CrownPoint").position, lead.transform.Find("Crown").position);

			// a Crab stamps both feet as it comes in, and again where it steps to
			var crab = Choose("Crab0000", 0f)[0];
			Engine.Frame();
			crab.transform.position += new Vector3(0f, 0f, 1f);
			Engine.Frame();
			var prints = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Footprint(Clone)").Select(t => t.position).OrderBy(p => p.z).ThenBy(p => p.x).ToArray();
			Assert.Equal(4, prints.Length);
			Assert.All(prints, p => Assert.Equal(0.01f, p.y));
			Assert.Equal(new[] { 0f, 0f, 1f, 1f }, prints.Select(p => Mathf.Round(p.z)));
			Assert.True(prints[0].x < 0f && prints[1].x > 0f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ADancersLooksAreDrawnFromItsSetsAndChangeWithTheDance()
		{
			InProcess.Stage();
			// from the menu a dancer takes its first set; a shake draws by the sets' ratios
			var mimela = Choose("Mimela0000")[0];
			Assert.Equal("Mimela_green", Body(mimela).sharedMaterial.name);
			var spec = mimela.transform.Find("Specular");
			Near((mimela.transform.Find("SpecularCamera").position - spec.position).normalized, spec.forward);
			mimela = ShakeUntil(d => Body(d[0]).sharedMaterial.name == "Mimela_metallic")[0];
			Assert.Same(Body(mimela).sharedMaterial, mimela.GetComponent<ScrollNormal>().normalMaterial);

			// the Parakeet's tyrannosaurus eyes: never when chosen from the menu, sometimes after a shake
			Assert.False(Shows(Choose("Parakeet0000")[0], "TyrannosaurusEyes"));
			ShakeUntil(d => Shows(d[0], "TyrannosaurusEyes"));

			Choose("Beetle0000");
			var shell = Body(ShakeUntil(d => Body(d[0]).sharedMaterial.shader.name == "Bumped Specular")[0]).sharedMaterial;
			Assert.Equal(new[] { "Beetle_black", "Beetle_normal" }, new[] { "_MainTex", "_BumpMap" }.Select(t => shell.GetTexture(t).name));

			Assert.Equal(new[] { "Banana_Peeled_flesh", "Banana_Peeled_peel" }, Body(Choose("Banana_Peeled0000")[0]).sharedMaterials.Select(m => m.name));
			ShakeUntil(d => Body(d[0]).sharedMaterials[1].name == "Banana_Peeled_peel_spotted");

			// a banana's sticker: the set's mark, shown on some bananas only
			var banana = Choose("Banana_NonPeeled0000")[0];
			Assert.Equal(new[] { "Banana_yellow", "Banana_sticker" }, new[] { Body(banana).sharedMaterial.name, banana.transform.Find("Sticker").GetComponent<Projector>().material.name });
			var bunch = ShakeUntil(d => d.Length > 5);
			Assert.True(bunch.Any(x => Shows(x, "Sticker")) && bunch.Any(x => !Shows(x, "Sticker")));

			// the Konnyaku's wet sheen: its body's normal map wobbles
			var wet = Body(Choose("KonnyakuL0000")[0]).sharedMaterial;
			var wobble = Enumerable.Range(0, 10).Select(i => { Engine.Frame(); return wet.GetTextureOffset("_BumpMap"); }).ToArray();
			Assert.True(wobble.Distinct().Count() == 10 && wobble.All(o => Mathf.Abs(o.x) <= 0.05f && Mathf.Abs(o.y) <= 0.05f));

			// the heart side of Heart Branevan's body takes the texture's next tile
			var uv = ((SkinnedMeshRenderer)Body(Choose("Branevan_Heart0000")[0])).sharedMesh.uv;
			Assert.True(uv[0].x == 1.25f && uv[1].x == 0.75f);

			// the Frog blinks
			var frog = Body(Choose("Frog0000")[0]);
			for (int i = 0; i < 180 && frog.materials[0].GetTextureOffset("_MainTex") == Vector2.zero; i++) Engine.Frame();
			Assert.Equal(new Vector2(0.5f, 0f), frog.materials[0].GetTextureOffset("_MainTex"));

			// the Compass's elbow star spins with the elbow's speed as it pops in
			var star = Choose("Compass0000")[0].transform.Find("Hips/Spine/Chest/LeftShoulder/LeftUpperArm/LeftLowerArm/ElbowStar");
			float spin = star.localEulerAngles.x;
			InProcess.Frames(10);
			Assert.InRange(star.localEulerAngles.x - spin, 9f, 10.1f);

			// Nari flickers like lightning as each dance starts, once it has popped in (skipped here, as the introduction skips it)
			var nari = Choose("KamiNari0000")[1];
			nari.SendMessage("Skip");
			InProcess.Click("PLAY_PLAY_btn");
			var shown = new System.Collections.Generic.List<bool>();
			for (int i = 0; i < 150; i++)
			{
				Engine.Frame();
				if (shown.Count == 0 || shown.Last() != Body(nari).enabled) shown.Add(Body(nari).enabled);
			}
			Assert.Equal(new[] { true, false, true, false, true }, shown);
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
			Assert.All(heights, h => Assert.InRange(h, 3.749f, 4.251f));   // about its height, by its amplitude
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

		class Hits : MonoBehaviour
		{
			public int count;
			void Hit(float value) { count++; }
		}

		/// <summary>The equalizer's set: the music's level raises its bars, lights and sparks, drives its speakers and disc, and its lights and camera follow a drifting point.</summary>
		[Fact]
		public void TheEqualizersSetFollowsTheMusicAndItsLightsAndCameraFollowADriftingPoint()
		{
			InProcess.Stage("equalizerW");
			Assert.True(Prop("StartSync") == null);   // gone once the formation was done
			var source = Object.FindObjectOfType<SAManager>().GetComponent<SAAbstractDataSource>();
			source.enabled = false;
			// a message trigger tells its receiver once; an animator trigger skips an object without an Animator
			var hits = new GameObject("Receiver").AddComponent<Hits>();
			hits.gameObject.AddComponent<SAMessageTrigger>().message = "Hit";
			hits.gameObject.AddComponent<SAAnimatorTransitionTrigger>().parameterName = "level";
			source.current = 0.1f;
			Engine.Frame();
			source.current = 0.6f;
			InProcess.Frames(2);
			Assert.Equal(1, hits.count);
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
			// as a sprite the board looks away from the camera, through itself; a yaw range about zero holds a yaw just below it
			board.GetComponent<FixedRotation>().enabled = false;
			board.GetComponent<BillBoard>().isSprite = true;
			Engine.Frame();
			toCamera = Camera.main.transform.position - board.position;
			Near(-new Vector3(toCamera.x, 0f, toCamera.z).normalized, board.forward);
			var yaw = board.GetComponent<FixedRotation>();
			yaw.min = -30f;
			yaw.max = 30f;
			yaw.enabled = true;
			board.GetComponent<BillBoard>().enabled = false;
			board.rotation = Quaternion.Euler(0f, -10f, 0f);
			Engine.Frame();
			Assert.Equal(350f, board.eulerAngles.y, 2);
			Assert.False(Prop<Renderer>("Stage/Set").enabled);
			var cube = Prop("Cube").transform;
			var turn = cube.rotation;
			Engine.Frame();
			Assert.True(Quaternion.Angle(turn * Quaternion.Euler(1f, 5f, 3f), cube.rotation) < 0.01f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// From the title on, the shaders are kept; the arrow keys move the Alpaca, the stage's debug tools measure a collider and fit a capsule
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
			var alpaca = Formation.sharedInstance.dancers[0].transform;
			Vector3 start = alpaca.position;
			InProcess.Do("key UpArrow; key RightArrow");
			Assert.True(Vector3.Distance(start + new Vector3(0.1f, 0f, 0.1f), alpaca.position) < 0.01f);
			var bounds = Prop<TestBounds>("Debug/Bounds");
			Near(Vector3.zero, bounds.boundsA.center);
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
			body.direction = 2;                                         // a capsule along Z: the overlay's long axis turns onto it
			Engine.Frame();
			Near(body.transform.forward, Prop("Debug/Capsule").transform.up);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
