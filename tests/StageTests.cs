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
			Assert.Equal(1, InProcess.Count<BaseLoader>());
			Assert.Equal(1, InProcess.Count<SEManager>());
			Assert.Equal(1, InProcess.Count<SAManager>());
			Assert.Equal(1, InProcess.Count<Formation>());
			Assert.Equal(1, InProcess.Count<PostUserInfo>());
			Assert.Equal(1, InProcess.Count<BGMPlayer>());
			Assert.NotNull(GameObject.Find("UI Root/Main_Panel/BT_MENU_btn"));
			Assert.NotNull(UIManager.sharedInstance._DANCERSCROLLVIEW);
			Assert.Equal("Alpaca0000", Formation.sharedInstance.mainCharacterKey);
			Assert.Equal(new[] { Vector3.zero }, DancerPositions());
			Assert.Equal(0, Engine.ExceptionCount);

			Formation.sharedInstance.SendMessage("SetFormationShake");
			Engine.Run(1f);
			Assert.Equal(new[] { new Vector3(-0.5f, 0f, 0f), new Vector3(0.5f, 0f, 0f) }, DancerPositions());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void LoadingAStageAgainMakesNoSecondManager()
		{
			InProcess.Stage();
			Engine.LoadScene("Live");
			Engine.Run(2f);
			Assert.Equal(1, InProcess.Count<SEManager>());
			Assert.Equal(1, InProcess.Count<Formation>());
			Assert.Equal(1, InProcess.Count<UIManager>());
			Assert.Equal(1, InProcess.Count<AdfurikunManager>());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheFirstLaunchsIntroductionRunsOnItsAnimationEventsOnceTheRestoreCheckReports()
		{
			InProcess.Start();
			Engine.LoadScene("equalizerW");
			Engine.Run(4f);
			var dancer = Formation.sharedInstance.dancers[0];
			Assert.True(dancer.GetComponent<SADanceBaseModifier>().isHidden);
			Assert.NotNull(dancer.GetComponent<Introduction>());

			// the hidden dancer's animator stands still, so its Introduction state's events can't give the
			// first trigger, and nothing in the game sends the restore check: the test stands in for both
			dancer.SendMessage("SetTriggerIntroduction");
			dancer.SendMessage("SetCheckedRestoreHostingContents");
			Engine.Run(1f);
			Assert.False(dancer.GetComponent<SADanceBaseModifier>().isHidden);
			Assert.NotNull(dancer.GetComponent<Introduction>());
			Engine.Run(6f);     // the state's own events: ShowDiscription, then the second trigger
			Assert.False(dancer.GetComponent<SADanceBaseModifier>().isHidden);
			Assert.Null(dancer.GetComponent<Introduction>());
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void AnUnavailableMainCharacterFallsBackToAlpaca()
		{
			InProcess.Stage();
			Formation.sharedInstance.SendMessage("SetMainCharacterKey", "Bulldog0000");
			Assert.Equal("Alpaca0000", Formation.sharedInstance.mainCharacterKey);
			Formation.sharedInstance.SendMessage("SetMainCharacterKey", "Frog0000");
			Assert.Equal("Frog0000", Formation.sharedInstance.mainCharacterKey);
		}
	}
}
