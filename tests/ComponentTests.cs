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

		[Fact]
		public void AMeteorCrossesTheSkyAndIsDestroyedAtTheEndOfItsLifeAndSpentEffectsGo()
		{
			InProcess.Start();
			var prefab = new GameObject("Meteor");
			prefab.AddComponent<TrailRenderer>();
			prefab.AddComponent<MeteorBody>().life = 100f;
			var sky = new GameObject("Sky");
			sky.SetActive(false);
			sky.transform.position = new Vector3(0f, 10f, 30f);
			var meteors = sky.AddComponent<Meteor>();
			meteors.meteorPrefab = prefab;
			meteors.intervalMin = meteors.intervalMax = 0.5f;
			meteors.lifeMin = meteors.lifeMax = 1f;
			sky.SetActive(true);
			var firework = new GameObject("Firework");
			firework.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
			firework.AddComponent<Firework>().life = 0.5f;
			var sparks = new GameObject("Sparks").AddComponent<ParticleSystem>();
			sparks.loop = false; sparks.duration = sparks.startLifetime = 0.5f;
			sparks.gameObject.AddComponent<AutoDestroyShuriken>();
			Engine.Run(0.55f);
			Assert.Equal(1, sky.transform.childCount);
			var meteor = sky.transform.GetChild(0);
			Assert.Equal(10f, meteor.localPosition.magnitude, 1);
			Assert.InRange(meteor.GetComponent<TrailRenderer>().startWidth, 0.09f, 0.2f);
			var from = meteor.localPosition;
			Engine.Frame();
			Assert.Equal(from + meteor.GetComponent<MeteorBody>().speed, meteor.localPosition);
			Assert.True(firework.GetComponent<Renderer>().material.color.a < 1f);

			Engine.Run(1f);
			Assert.True(meteor == null);
			Assert.True(firework == null);
			Assert.True(sparks == null);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void StageObjectsTurnToTheCameraAndCamerasCloseOnTheirTarget()
		{
			InProcess.Start();
			var cam = MainCamera(new Vector3(0f, 1f, -10f));
			var star = new GameObject("Alcor");
			star.transform.position = new Vector3(5f, 5f, 5f);
			star.AddComponent<Alcor>().probably = 100f;
			var board = new GameObject("Board").AddComponent<SACameraBuilboard>();
			var target = new GameObject("Target").transform;
			var follow = new GameObject("Follow").AddComponent<SASmoothFollow>();
			follow.target = target;
			var look = new GameObject("Look").AddComponent<SASmoothLookAt>();
			look.transform.position = new Vector3(0f, 0f, -5f);
			look.target = target;
			target.position = new Vector3(0f, 0f, 5f);
			Engine.Run(2f);
			Near((cam.transform.position - star.transform.position).normalized, star.transform.forward);
			Near((cam.transform.position - board.transform.position).normalized, board.transform.forward);
			Near(new Vector3(0f, 0f, -5f), follow.transform.position - new Vector3(0f, follow.transform.position.y, 0f));
			Assert.InRange(follow.transform.position.y, 4f, 5f);
			Near(Vector3.forward, look.transform.forward);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void AHeldButtonRepeatsItsClickAndAShopListGivesEachItemItsNameAndImage()
		{
			InProcess.Start();
			var button = new GameObject("Button");
			int clicks = 0;
			button.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => clicks++));
			button.AddComponent<RepeatButton>().interval = 5;
			button.SendMessage("OnPress", true);
			Engine.Run(1f);
			button.SendMessage("OnPress", false);
			Engine.Run(1f);
			Assert.Equal(5, clicks);

			var item = new GameObject("Item");
			var list = new GameObject("List");
			list.SetActive(false);
			var shop = list.AddComponent<ShopScrollView>();
			shop.itemObj = item;
			shop.charNameLabel = item.AddComponent<UILabel>();
			shop.charImageSprite = item.AddComponent<UISprite>();
			shop.itemNameList = new[] { "Frog", "Crab" };
			shop.itemImageList = new[] { "select_Frog", "select_Crab" };
			list.SetActive(true);
			Engine.Frame();
			var items = list.transform.Cast<Transform>().Select(t => t.name + " " + t.GetComponent<UILabel>().text + " " + t.GetComponent<UISprite>().spriteName);
			Assert.Equal(new[] { "item0 Frog select_Frog", "item1 Crab select_Crab" }, items);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void WhenTheMusicGetsLoudTriggersChangeTheirLightMaterialAndAnimatorAndModifiersFollow()
		{
			InProcess.Start();
			var manager = new GameObject("SAManager");
			var sa = manager.AddComponent<SAManager>();
			manager.AddComponent<SAVolumeDataSource>();
			var clip = AudioClip.Create("music", 44100, 1, 44100, true);
			clip.SetData(Enumerable.Range(0, 44100).Select(i => i < 22050 ? 0f : (i / 50) % 2 == 0 ? 0.8f : -0.8f).ToArray(), 0);
			sa.audioSource = new GameObject("Music").AddComponent<AudioSource>();
			sa.audioSource.clip = clip;
			var light = new GameObject("Light").AddComponent<SALightTrigger>();
			var material = new GameObject("Panel").AddComponent<SAMaterialLerpTrigger>();
			material.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard"));
			material.from = new Material(Shader.Find("Standard")) { color = Color.black };
			material.to = new Material(Shader.Find("Standard")) { color = Color.white };
			var d = Dancer();
			d.SetActive(true);
			d.AddComponent<SAAnimatorTransitionTrigger>().parameterName = "danceSpeed";
			d.AddComponent<SAAnimatorModifier>();
			var animator = d.GetComponent<Animator>();
			sa.audioSource.Play();
			Engine.Run(0.4f);
			Assert.Equal(0f, animator.speed);
			Assert.Equal(1f, light.GetComponent<Light>().intensity);
			Assert.Equal(1f, animator.GetFloat("danceSpeed"));

			Engine.Run(0.3f);
			Assert.Equal(0.8f, animator.speed, 2);
			Assert.Equal(0.8f, light.GetComponent<Light>().intensity, 2);
			Assert.Equal(0.8f, material.GetComponent<Renderer>().material.color.g, 2);
			Assert.Equal(0.8f, animator.GetFloat("danceSpeed"), 2);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
