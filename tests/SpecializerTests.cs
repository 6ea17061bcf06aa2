/*
 * Tests each character's specializer through the shared Formation object left by InProcess.Stage,
 * with tests in the "engine" collection. Slot drives Formation only by messages: it sets a main
 * character, resets the formation and shakes it forward to the wanted slot, then returns the
 * dancers. At, Names, Scale and Body then read position and yaw, prefab names, scale and body
 * material from those dancers. Most tests end by asserting the engine logged no exceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The dancers' specializers: each character's own count, choice and placement for its formation slot.</summary>
	[Collection("engine")]
	public class SpecializerTests
	{
		static Formation F { get { return Formation.sharedInstance; } }

		/// <summary>The formation of character key in formation slot (offset) slot, built by Formation's own messages.</summary>
		static GameObject[] Slot(string key, int slot)
		{
			// Slot's assertion needs offset modulo 6 to be 0 after SetFormation and each shake to
			// add one; for slot 2, two shakes must give offset % 6 == 2.
			F.SendMessage("SetMainCharacterKey", key);
			F.SendMessage("SetFormation", FormationFlag.None);
			// Each one-second run lets the formation rebuild before the next message or read.
			Engine.Run(1f);
			for (int i = 0; i < slot; i++) { F.SendMessage("SetFormationShake"); Engine.Run(1f); }
			Assert.Equal(slot, F.offset % 6);
			return F.dancers;
		}

		static void At(GameObject dancer, float x, float z, float yaw = 0f)
		{
			var p = dancer.transform.position;
			// Position x, z and yaw are compared as one three-value sequence with the Near
			// comparer.
			Assert.Equal(new[] { x, z, yaw }, new[] { p.x, p.z, dancer.transform.eulerAngles.y }, new Near());
		}

		/// <summary>Within 0.01, or the same angle.</summary>
		class Near : System.Collections.Generic.IEqualityComparer<float>
		{
			/// <summary>
			/// DeltaAngle lets yaws such as 270 and -90 match, and the plain difference covers
			/// positions.
			/// </summary>
			public bool Equals(float a, float b) { return Mathf.Abs(Mathf.DeltaAngle(a, b)) < 0.01f || Mathf.Abs(a - b) < 0.01f; }
			/// <summary>
			/// A constant hash leaves every decision to Equals.
			/// </summary>
			public int GetHashCode(float f) { return 0; }
		}

		/// <summary>
		/// Stripping "prefab_" and "(Clone)" leaves bare character names such as "Frog".
		/// </summary>
		static string[] Names(GameObject[] dancers) { return dancers.Select(d => d.name.Replace("prefab_", "").Replace("(Clone)", "")).ToArray(); }

		static float Scale(GameObject dancer) { return dancer.GetComponent<Appearance>().actualScale.x; }

		static Material Body(GameObject dancer) { return dancer.GetComponentInChildren<Renderer>().material; }

		[Fact]
		public void ACharactersSpecializerSetsTheCountAndPlacementInItsSlot()
		{
			InProcess.Stage();
			var d = Slot("Mimela0000", 2);
			Assert.Equal(6, d.Length);
			// h is the row depth of a triangular lattice with unit spacing; Mimela in slot 2
			// places rows of 1, 2 and 3 dancers at z = 0, h and 2h.
			float h = Mathf.Sqrt(3f) / 2;
			At(d[0], 0, 0); At(d[1], -0.5f, h); At(d[2], 0.5f, h); At(d[3], -1, 2 * h); At(d[4], 0, 2 * h); At(d[5], 1, 2 * h);

			// One more shake reaches slot 3, which must hold two dancers.
			F.SendMessage("SetFormationShake");
			Engine.Run(1f);
			Assert.Equal(2, F.dancers.Length);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheDuosPairTheSubModelAndKamiNariAddsBackdancersBySlot()
		{
			InProcess.Stage();
			var d = Slot("Frog0000", 0);
			Assert.Equal(new[] { "Frog", "Frog" }, Names(d));
			At(d[0], -0.6f, 0); At(d[1], 0.6f, 0);

			var counts = new int[6];
			d = Slot("KamiNari0000", 0);
			for (int slot = 0; slot < 6; slot++)
			{
				// Slot 0 comes from Slot itself; later slots shake the same formation forward one
				// step.
				if (slot > 0) { F.SendMessage("SetFormationShake"); Engine.Run(1f); d = F.dancers; }
				counts[slot] = d.Length;
				Assert.Equal(new[] { "Kami", "Nari" }, Names(d).Take(2));
				// Every dancer, backdancers included, needs boost 1.5 and valueMax 1.2.
				Assert.All(d, x => Assert.Equal(new[] { 1.5f, 1.2f }, new[] { x.GetComponent<SADanceBaseModifier>().boost, x.GetComponent<SADanceBaseModifier>().valueMax }));
				At(d[0], -0.6f, 0); At(d[1], 0.6f, 0);
				if (slot == 1) { At(d[2], -1, 1); At(d[3], 1, 1); }
				if (slot == 2) At(d[4], 0, 1.5f);
				// In slot 3 the dancers at x = 2.5 and x = -2.5 have yaw 270 and 90, so both face
				// the centre.
				if (slot == 3) { At(d[2], 2.5f, 0, 270); At(d[7], -2.5f, 0, 90); }
				if (slot == 4) { At(d[2], -2, 1.3f); At(d[7], -2, 2.3f); }
			}
			// The count grows through the slots to 12 and falls to 4 in slot 5.
			Assert.Equal(new[] { 2, 4, 7, 12, 12, 4 }, counts);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheMassSpecializersSetTheirShapes()
		{
			InProcess.Stage();
			float h = Mathf.Sqrt(3f) / 2;
			var d = Slot("Beetle0000", 2);
			Assert.Equal(5, d.Length);
			// Beetle's five dancers are Mimela's six-dancer triangle without the middle of the
			// back row.
			At(d[0], 0, 0); At(d[1], -0.5f, h); At(d[2], 0.5f, h); At(d[3], -1, 2 * h); At(d[4], 1, 2 * h);
			// Only the front dancer shows its Crown.
			Assert.Equal(new[] { true, false, false, false, false }, d.Select(x => x.transform.Find("Crown").gameObject.activeSelf));

			d = Slot("Compass0000", 4);
			Assert.Equal(6, d.Length);
			// Compass pairs face inward from x = 1.5 and x = -1.5.
			At(d[0], 1.5f, 0, 270); At(d[3], -1.5f, 0, 90);

			d = Slot("Banana_Peeled0000", 2);
			Assert.Equal(5, d.Length);
			At(d[0], 1.2f, 0, 270);
			// All five Banana_Peeled dancers share scale 0.8.
			Assert.All(d, x => Assert.Equal(0.8f, Scale(x)));

			d = Slot("Crab0000", 5);
			Assert.Equal(12, d.Length);
			At(d[1], 0, 1, 270); At(d[4], -2, 0, 180); At(d[8], 2, 0, 0);

			d = Slot("KonnyakuL0000", 3);
			Assert.Equal(6, d.Length);
			At(d[0], -0.6f, 0, 90); At(d[1], 0.6f, 0, 270); At(d[4], -0.6f, 2, 90); At(d[5], 0.6f, 2, 270);

			Assert.Equal(Enumerable.Repeat("Banana_NonPeeled", 6), Names(Slot("Banana_NonPeeled0000", 2)));
			d = Slot("Banana_NonPeeled0000", 4);
			Assert.Equal(Enumerable.Repeat("Banana_NonPeeled", 10), Names(d));
			// In slot 4 the tenth dancer sits at the right end of a fourth lattice row, z = 3h.
			At(d[9], 1.5f, 3 * h);
			// its untargeted slots keep the formation's own choice and placement
			Assert.NotEqual("Banana_NonPeeled", Names(Slot("Banana_NonPeeled0000", 3))[1]);
			d = Slot("Banana_NonPeeled0000", 5);
			// Slot 5 keeps the plain lattice: the front dancer at the origin and the third at
			// (0.5, h).
			At(d[0], 0, 0); At(d[2], 0.5f, h);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheSizeSpecializersScaleTheirSlots()
		{
			InProcess.Stage();
			// Heart scales only slot 0, to 1.3; slot 1 stays at 1.
			Assert.Equal(1.3f, Scale(Slot("Branevan_Heart0000", 0)[0]));
			Assert.All(Slot("Branevan_Heart0000", 1), x => Assert.Equal(1f, Scale(x)));

			var d = Slot("Branevan_Fat0000", 2);
			Assert.All(d, x => Assert.Equal(1.4f, Scale(x)));
			// Fat scales the spacing too: the second dancer moves from (-0.5, h) to (-0.7, 1.4h).
			At(d[1], -0.7f, 1.4f * Mathf.Sqrt(3f) / 2);

			// the debug sizer resizes every other solo
			var solos = new[] { Scale(Slot("Branevan0000", 0)[0]), Scale(Slot("Branevan0000", 0)[0]) };
			// Two solos in a row are sorted so the check holds whichever one the sizer hit: one at
			// 0.6, one at 1.
			Assert.Equal(new[] { 0.6f, 1f }, solos.OrderBy(s => s));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void AKamiBackdancerBringsNariAndBothSpeedUp()
		{
			InProcess.Stage();
			var d = Slot("Alpaca0000", 5);
			// Reseeds Random and redraws the sub formation, up to 200 seeds, until a Kami is
			// drawn; Nari must then join it.
			for (int seed = 0; !Names(d).Contains("Kami") && seed < 200; seed++)
			{
				Random.InitState(seed);
				F.SendMessage("SetFormationSub", FormationFlag.None);
				Engine.Run(1f);
				d = F.dancers;
			}
			Assert.Equal(new[] { "Alpaca", "Kami", "Nari" }, Names(d));
			// The main Alpaca keeps boost and valueMax 1 while Kami and Nari get 2.
			Assert.Equal(new[] { 1f, 2f, 2f }, d.Select(x => x.GetComponent<SADanceBaseModifier>().boost));
			Assert.Equal(new[] { 1f, 2f, 2f }, d.Select(x => x.GetComponent<SADanceBaseModifier>().valueMax));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheIdleSpecializerGivesItsDancersTheirOwnIdleClip()
		{
			InProcess.Stage();
			var d = Slot("Crab0000", 0);
			// The cast requires the controller to be an override controller.
			var controller = (AnimatorOverrideController)d[0].GetComponent<Animator>().runtimeAnimatorController;
			// The "(Clone)" suffix shows the dancer got its own controller copy.
			Assert.EndsWith("(Clone)", controller.name);
			Assert.Equal("crab_idle", controller["idle"].name);
			// Only idle is replaced; the dance clip still starts with "d0".
			Assert.StartsWith("d0", controller["dance"].name);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheHueAndDecalSpecializersSetTheirMaterials()
		{
			InProcess.Stage();
			var d = Slot("Parakeet0000", 2);
			Assert.Equal(4, d.Length);
			At(d[0], -1.5f, 0); At(d[3], 1.5f, 0);
			// Hue offsets run in thirds of pi (0°, 60°, 120°, -120°) with height offsets 0, 0.1,
			// 0, -0.1.
			Assert.Equal(new[] { 0f, Mathf.PI / 3, 2 * Mathf.PI / 3, -2 * Mathf.PI / 3 }, d.Select(x => Body(x).GetFloat("_HueAdjust")), new Near());
			Assert.Equal(new[] { 0f, 0.1f, 0f, -0.1f }, d.Select(x => Body(x).GetFloat("_YAdjust")), new Near());

			// the decal comes from native code, so each Branevan's decal slot is set and stays empty
			Assert.All(Slot("Branevan0000", 2), x => Assert.True(Body(x).HasProperty("_DecalTex") && Body(x).GetTexture("_DecalTex") == null));
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
