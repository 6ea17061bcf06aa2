/*
 * Tests touch input on the stage by feeding tap, hold, drag, pinch and shake commands through
 * InProcess.Do. The tests then read dancers' animators, the touch marker, the camera sequencer and
 * Formation. ScreenOf projects a dancer's chest through the main camera into an "x y" string that
 * goes straight into those commands. MarkerAt checks the marker against such a point through the
 * touch camera. Dancing starts the dance and waits two seconds before any gesture.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Touch gestures, fed as the start's commands.</summary>
	[Collection("engine")]
	public class TouchTests
	{
		static GameObject Dancer { get { return Formation.sharedInstance.dancers[0]; } }
		static Animator Body { get { return Dancer.GetComponent<Animator>(); } }
		static string ScreenOf(GameObject dancer)
		{
			var p = Camera.main.WorldToScreenPoint(dancer.GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Chest).position);
			// The depth is dropped; commands take "x y" only.
			return p.x + " " + p.y;
		}
		static void Dancing()
		{
			InProcess.Stage();
			UIManager.sharedInstance.click_PlayButton();
			Engine.Run(2f);
		}
		/// <summary>
		/// The marker animator's isTouch flag counts as the marker being shown.
		/// </summary>
		static bool Marked() { return GameObject.Find("TouchSprite").GetComponent<Animator>().GetBool("isTouch"); }
		/// <summary>Whether the touch marker stands under the screen point "x y" as the touch camera sees it.</summary>
		static bool MarkerAt(string point)
		{
			var p = point.Split(' ').Select(float.Parse).ToArray();
			var marker = GameObject.Find("Touch Camera").GetComponent<Camera>().WorldToScreenPoint(GameObject.Find("TouchSprite").transform.position);
			// The marker must lie within one pixel of the point.
			return Vector2.Distance(new Vector2(p[0], p[1]), marker) < 1f;
		}

		[Fact]
		public void ATapOnADancerReachesItAndATapBesideItOrOnTheHudDoesNotAndTheMarkerGoesUnderTheFinger()
		{
			Dancing();
			// This tap lands beside the dancer, so no Down animation may start, though the marker
			// still follows the finger.
			InProcess.Do("tap 60 700");
			Assert.False(Body.IsInTransition(0) || Body.GetCurrentAnimatorStateInfo(0).IsName("Down"));
			Assert.True(MarkerAt("60 700"));
			// The tap hits the menu button, so no marker appears; the menu is then closed.
			InProcess.Do("wait 1; tap 680 1220");         // on BT_MENU_btn
			Assert.False(Marked());
			InProcess.Do("click Close_btn; wait 1");

			string dancer = ScreenOf(Dancer);
			InProcess.Do("tap " + dancer);
			// The next state is checked because the tap starts a transition into Down.
			Assert.True(Body.GetNextAnimatorStateInfo(0).IsName("Down"));  // the TapSpecialize on the solo Alpaca
			Assert.Equal("tap", SEManager.sharedInstance.GetComponent<AudioSource>().clip.name);
			Assert.True(Marked());
			Assert.True(MarkerAt(dancer));

			// the Frog's tap drops its log, turned to face the camera across the floor
			Formation.sharedInstance.SendMessage("SetMainCharacterKey", "Frog0000");
			Formation.sharedInstance.SendMessage("SetFormation", FormationFlag.UpdateDancer);
			InProcess.Do("wait 3; click PLAY_PLAY_btn; wait 1");
			var eye = Camera.main.transform.position;                       // the shot moves on: where the camera was at the tap
			InProcess.Do("tap " + ScreenOf(Dancer) + "; wait 1.5");
			var log = Dancer.transform.Find("Log");
			Assert.True(log.gameObject.activeSelf);
			var toCamera = eye - log.position;
			// Only the floor-plane direction is compared, within one degree.
			Assert.True(Vector3.Angle(new Vector3(toCamera.x, 0f, toCamera.z), log.forward) < 1f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ALongPressScratchesTheDancerAndTurnsTheHeadsUntilTwoSecondsAfterTheFingerLifts()
		{
			Dancing();
			var speeds = new System.Collections.Generic.List<float>();
			var manager = Object.FindObjectOfType<TouchManager>();
			// A 0.2 s hold after a tap must stay short of a long press.
			InProcess.Do("tap " + ScreenOf(Dancer) + "; wait 0.5; hold " + ScreenOf(Dancer) + " 0.2");    // a tap first: the long press below is on the part just tapped
			Assert.False(manager.recognizers.longPressRecognizer.isLongPress);    // shorter than "during"
			InProcess.Do("wait 0.5; hold " + ScreenOf(Dancer) + " 1.5");
			Assert.True(Dancer.GetComponent<ActDancer>().isLongPress);
			// Over ten frames the effective speed must vary by more than 0.2.
			for (int i = 0; i < 10; i++) { Engine.Frame(); speeds.Add(Body.speed * Body.GetFloat("danceSpeed")); }
			Assert.True(speeds.Max() - speeds.Min() > 0.2f);
			// The private static currentWeight is read by reflection: 1.5 s after the finger lifts
			// it is still above 0, and 2.5 s after it is 0.
			var touchLook = typeof(TouchDancer).GetField("currentWeight", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
			Assert.True((float)touchLook.GetValue(null) > 0f);
			InProcess.Do("wait 1.5");
			Assert.True((float)touchLook.GetValue(null) > 0f);
			InProcess.Do("wait 1");
			Assert.Equal(0f, (float)touchLook.GetValue(null));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ADragTurnsTheCloseUpCameraAPinchZoomsAndTheBackButtonReturnsToTheSequence()
		{
			Dancing();
			var sequencer = Object.FindObjectOfType<CameraSequencer>();
			// A 200-pixel drag over one second must enter CharacterDetail and move PLAY_VIDEO_btn
			// to (120, 580).
			InProcess.Do("drag 300 300 500 300 1; wait 1");
			Assert.Equal(CameraSequencer.CameraSequencerMode.CharacterDetail, sequencer.mode);
			Assert.Equal(new Vector3(120f, 580f, 0f), GameObject.Find("PLAY_VIDEO_btn").transform.localPosition);
			InProcess.Do("wait 1; pinch 360 640 100 300 0.2; wait 0.5");
			Assert.True(Camera.main.fieldOfView < 40f);
			// PLAY_VIDEO_btn then acts as the back button to Sequence mode.
			InProcess.Do("wait 1; click PLAY_VIDEO_btn; wait 3");
			Assert.Equal(CameraSequencer.CameraSequencerMode.Sequence, sequencer.mode);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void AQuickSwipeAlongTheToolbarChangesTheDancerSkippingUnavailableOnesAndASlowOneDoesNot()
		{
			InProcess.Stage();
			Formation.sharedInstance.SendMessage("SetMainCharacterKey", "KamiNari0000");
			// The same 420-pixel swipe counts only when done in 0.1 s and started on the toolbar.
			InProcess.Do("drag 520 80 100 80 1; wait 1");                  // from PLAY_SHARE_btn, too slow
			Assert.Equal("KamiNari0000", Formation.sharedInstance.mainCharacterKey);
			InProcess.Do("drag 600 600 100 600 0.1; wait 1");              // off the buttons
			Assert.Equal("KamiNari0000", Formation.sharedInstance.mainCharacterKey);
			InProcess.Do("drag 520 80 100 80 0.1; wait 1");
			Assert.Equal("Branevan_Fat0000", Formation.sharedInstance.mainCharacterKey);   // Bulldog is a rental, not listed
			InProcess.Do("drag 520 80 700 80 0.1; wait 1");
			Assert.Equal("KamiNari0000", Formation.sharedInstance.mainCharacterKey);
		}

		[Fact]
		public void OnlyAStrongShakeMovesTheFormationOn()
		{
			InProcess.Stage();
			// The two queued readings differ by 0.4 along x, too weak to count as a shake.
			Input.QueueAcceleration(new Vector3(0.4f, 0f, -1f), new Vector3(0f, 0f, -1f));
			InProcess.Do("wait 1");
			Assert.Equal(0, Formation.sharedInstance.offset);
			InProcess.Do("shake; wait 1");
			Assert.Equal(1, Formation.sharedInstance.offset);
			Assert.Equal(2, Formation.sharedInstance.dancers.Length);
		}
	}
}
