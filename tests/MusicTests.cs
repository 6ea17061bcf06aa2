/*
 * Checks how the dancers' animation follows the music: the dance speed read from each Animator,
 * the condition parameter and the Dance/Idle states, a message routed to a receiver when a song is
 * set, and the SA modifier and trigger components fed by a volume source. In the last two tests
 * the source is disabled after one frame so that its current value can be set by hand.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Dancing to the music.</summary>
	[Collection("engine")]
	public class MusicTests
	{
		/// <summary>
		/// The effective dance rate is the Animator's speed multiplied by its danceSpeed parameter,
		/// so both the speed and the parameter can change it.
		/// </summary>
		static float DanceSpeed(GameObject dancer)
		{
			var a = dancer.GetComponent<Animator>();
			return a.speed * a.GetFloat("danceSpeed");
		}

		[Fact]
		public void LouderMusicMakesTheDancersDanceFasterAndStoppingPausesThem()
		{
			// Start is used instead of Stage so that the MP3 can be written into the new
			// persistent folder before the scene loads; the lines after it repeat Stage's steps by
			// hand.
			string dir = InProcess.Start();
			string loud = Path.Combine(dir, "loud.mp3");
			Mp3.Write(loud, 6f, true);
			PlayerPrefs.SetInt("introduction", 0);
			Engine.LoadScene("equalizerW");
			Engine.Run(3f);
			var dancer = Formation.sharedInstance.dancers[0];
			var animator = dancer.GetComponent<Animator>();

			UIManager.sharedInstance.click_PlayButton();      // the built-in song: silence
			Engine.Run(1f);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Dance"));
			// The speed under silence is the baseline that the loud song must beat by more than
			// 0.5.
			float silent = DanceSpeed(dancer);

			InProcess.PlaySong(loud);
			Engine.Run(1f);
			Assert.True(DanceSpeed(dancer) > silent + 0.5f);

			UIManager.sharedInstance.click_StopButton();
			Engine.Run(1f);
			// Stop returns the dancer to Idle and clears isDance, and Play afterwards brings Dance
			// back.
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
			Assert.False(animator.GetBool("isDance"));

			UIManager.sharedInstance.click_PlayButton();
			Engine.Run(1f);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Dance"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ANewSongResetsTheConditionAndPlayResumesInTheConditionsState()
		{
			InProcess.Stage();
			var animator = Formation.sharedInstance.dancers[0].GetComponent<Animator>();
			// After one ChangeCondition the condition parameter is TakeBeat, and Play enters that
			// state rather than Dance.
			Formation.sharedInstance.SendMessage("ChangeCondition");
			Assert.Equal((int)DanceCondition.TakeBeat, animator.GetInteger("condition"));
			UIManager.sharedInstance.click_PlayButton();
			Engine.Run(1f);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("TakeBeat"));

			// Setting a new URL resets the condition to Dancing at once, even for a file that does
			// not exist and before anything loads.
			PlayManager.sharedInstance.SetURL("file:///nowhere.mp3");
			Assert.Equal((int)DanceCondition.Dancing, animator.GetInteger("condition"));
			Assert.Equal(0, Engine.ExceptionCount);
		}

		/// <summary>
		/// The receiver only records the string it is sent.
		/// </summary>
		class ToolBarItem : MonoBehaviour
		{
			public string message;
			void OnToolBarItem(string what) { message = what; }
		}

		[Fact]
		public void TheDispatcherHandsANewSongsMessageToTheReceiversItsDataNames()
		{
			InProcess.Stage();
			var item = new GameObject("ToolBar").AddComponent<ToolBarItem>();
			// The dispatcher's data is replaced with a single entry that routes the ToolBarItem
			// message to OnToolBarItem on the new object.
			Object.FindObjectOfType<MessageDispatcher>().messageDispatcherData = new[]
			{
				new MessageDispatcherData { Message = "ToolBarItem", Receiver = item.gameObject, Method = "OnToolBarItem" }
			};
			PlayManager.sharedInstance.SetURL("file:///nowhere.mp3");
			Assert.Equal("StartMusic", item.message);
		}

		[Fact]
		public void AModifierCapsItsValueAndTurnsItOverWhenNegative()
		{
			InProcess.Start();
			var manager = new GameObject("SAManager", typeof(SAManager), typeof(SAVolumeDataSource));
			var source = manager.GetComponent<SAVolumeDataSource>();
			var dancer = new GameObject("dancer", typeof(Animator), typeof(SAAnimatorModifier));
			var modifier = dancer.GetComponent<SAAnimatorModifier>();
			// Worked values: 0.5 × 2 = 1; 2 × 2 = 4, which is capped to 1.5; with negative set,
			// 0.5 is expected to give 0.5.
			modifier.boost = 2f; modifier.valueMax = 1.5f;
			// One frame lets the components start before the source is turned off.
			InProcess.Frames(1);
			source.enabled = false;                    // hold the value the test sets
			source.current = 0.5f;
			InProcess.Frames(1);
			Assert.Equal(1f, dancer.GetComponent<Animator>().speed, 3);
			source.current = 2f;
			InProcess.Frames(1);
			Assert.Equal(1.5f, dancer.GetComponent<Animator>().speed, 3);
			modifier.negative = true;
			source.current = 0.5f;
			InProcess.Frames(1);
			Assert.Equal(0.5f, dancer.GetComponent<Animator>().speed, 3);
		}

		[Fact]
		public void ATriggerFiresOnCrossingItsThresholdOnly()
		{
			InProcess.Start();
			var manager = new GameObject("SAManager", typeof(SAManager), typeof(SAVolumeDataSource));
			var source = manager.GetComponent<SAVolumeDataSource>();
			var lamp = new GameObject("lamp", typeof(Light), typeof(SALightTrigger));
			var trigger = lamp.GetComponent<SALightTrigger>();
			// The light's intensity takes the source value only when the value rises past 0.5 from
			// below: 0.3 does nothing, 0.8 fires, 0.9 stays at 0.8, and a drop to 0.2 followed by
			// 0.7 fires again.
			trigger.threshold = 0.5f;
			trigger.propertyToModify = LightPropertyType.Intensity;
			InProcess.Frames(1);
			source.enabled = false;
			var light = lamp.GetComponent<Light>();
			light.intensity = 0f;
			source.current = 0.3f; InProcess.Frames(1);
			Assert.Equal(0f, light.intensity);
			source.current = 0.8f; InProcess.Frames(1);
			Assert.Equal(0.8f, light.intensity, 3);
			source.current = 0.9f; InProcess.Frames(1);
			Assert.Equal(0.8f, light.intensity, 3);     // still above: no new trigger
			source.current = 0.2f; InProcess.Frames(1);
			source.current = 0.7f; InProcess.Frames(1);
			Assert.Equal(0.7f, light.intensity, 3);
		}
	}
}
