/*
 * Tests the stage scene as a whole: tests count singleton managers, look up HUD objects and read
 * Formation's dancers after InProcess.Stage or a full start. DancerPositions sorts by x so checks
 * do not depend on dancer order. One test runs from the title through the first-launch
 * introduction and on to a second stage in the same process.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The stage: managers, the HUD and the dancers' formation.</summary>
	[Collection("engine")]
	public class StageTests
	{
		static Vector3[] DancerPositions()
		{
			return Formation.sharedInstance.dancers.Select(d => d.transform.position).OrderBy(p => p.x).ToArray();
		}

		[Fact]
		public void AStageBringsUpTheManagersOnceTheHudAndTheMainCharactersFormation()
		{
			InProcess.Stage();
			// One stage must leave exactly one of each manager.
			Assert.Equal(1, InProcess.Count<BaseLoader>());
			Assert.Equal(1, InProcess.Count<SEManager>());
			Assert.Equal(1, InProcess.Count<SAManager>());
			Assert.Equal(1, InProcess.Count<Formation>());
			Assert.Equal(1, InProcess.Count<PostUserInfo>());
			Assert.Equal(1, InProcess.Count<BGMPlayer>());
			Assert.NotNull(GameObject.Find("UI Root/Main_Panel/BT_MENU_btn"));
			Assert.NotNull(UIManager.sharedInstance._DANCERSCROLLVIEW);
			Assert.Equal("Alpaca0000", Formation.sharedInstance.mainCharacterKey);
			// The default main character, Alpaca, stands alone at the origin.
			Assert.Equal(new[] { Vector3.zero }, DancerPositions());
			Assert.Equal(0, Engine.ExceptionCount);

			Formation.sharedInstance.SendMessage("SetFormationShake");
			Engine.Run(1f);
			// One shake gives two dancers at x = -0.5 and 0.5.
			Assert.Equal(new[] { new Vector3(-0.5f, 0f, 0f), new Vector3(0.5f, 0f, 0f) }, DancerPositions());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void LoadingAStageAgainMakesNoSecondManager()
		{
			InProcess.Stage();
			// Loading "Live" over a running stage must not add a second copy of any manager that
			// survives the load.
			Engine.LoadScene("Live");
			Engine.Run(2f);
			Assert.Equal(1, InProcess.Count<SEManager>());
			Assert.Equal(1, InProcess.Count<Formation>());
			Assert.Equal(1, InProcess.Count<UIManager>());
			Assert.Equal(1, InProcess.Count<AdfurikunManager>());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheFirstLaunchsIntroductionRunsOnItsAnimationEventsThenHandsOverToTheCameraForThisAndLaterStages()
		{
			InProcess.Start();
			Engine.LoadScene(Player.Program.TitleScene);
			// Three taps pass the title and tutorial pages, as in the first launch in StartTests.
			InProcess.Do("wait 4; tap 300 600; wait 0.5; tap 300 600; wait 0.5; tap 300 600; wait 2");
			var dancer = Formation.sharedInstance.dancers[0];
			var sequencer = Object.FindObjectOfType<CameraSequencer>();
			var se = SEManager.sharedInstance.GetComponent<AudioSource>();
			var sounds = new System.Collections.Generic.List<string>();
			// Steps 0.1 s at a time, up to 10 s, while the dancer still has Introduction; the
			// camera's first controller must hold throughout, and each new sound clip is recorded
			// once in order.
			for (int i = 0; i < 100 && dancer.GetComponent<Introduction>() != null; i++)
			{
				Assert.True(sequencer.sequencerData[0].controller.isHold);
				Engine.Run(0.1f);
				if (se.clip != null && !sounds.Contains(se.clip.name)) sounds.Add(se.clip.name);
			}
			Assert.Equal(new[] { "introduction_fall", "introduction_bow", "introduction_jump" }, sounds);
			Assert.False(dancer.GetComponent<SADanceBaseModifier>().isHidden);
			Engine.Run(1f);
			// One second after the introduction ends, the sequencer must be back in Sequence mode.
			Assert.Equal(CameraSequencer.CameraSequencerMode.Sequence, sequencer.mode);

			// a stage chosen later in the same launch moves its camera with the music
			InProcess.Do("click BT_MENU_btn; wait 1; click Stage_Next_btn; wait 0.5; click Decide_btn; wait 3; click PLAY_PLAY_btn");
			Assert.Equal("AR", Engine.LoadedScene);
			Vector3 start = Camera.main.transform.position;
			Engine.Run(1f);
			Assert.True(Vector3.Distance(start, Camera.main.transform.position) > 0.5f);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void AnUnavailableMainCharacterFallsBackToAlpaca()
		{
			InProcess.Stage();
			// Bulldog is refused and the key stays Alpaca, while Frog is accepted; SendMessage
			// runs at once, so no engine run is needed.
			Formation.sharedInstance.SendMessage("SetMainCharacterKey", "Bulldog0000");
			Assert.Equal("Alpaca0000", Formation.sharedInstance.mainCharacterKey);
			Formation.sharedInstance.SendMessage("SetMainCharacterKey", "Frog0000");
			Assert.Equal("Frog0000", Formation.sharedInstance.mainCharacterKey);
		}
	}
}
