/*
 * Covers the settings menu in two ways: a separate game process started with GameRun, checked by
 * its printed lines and scene list, and the engine inside this process, checked through the
 * ScrollBanner strips, Formation and the scene name. Strip finds a strip by object name under
 * UIManager's root object and returns its ScrollBanner, which is the way the in-process tests
 * select dancers and stages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The settings menu: choosing the dancer and the stage.</summary>
	[Collection("engine")]
	public class MenuTests
	{
		static ScrollBanner Strip(string name) { return UIManager.sharedInstance.gameObject.FindDeep(name, true).GetComponent<ScrollBanner>(); }

		[Fact]
		public void PickingADancerAndAStageRebuildsTheFormationAndLoadsThatStage()
		{
			using (var game = new GameRun())
			{
				// introduction 0 makes this a later launch, and the tutorial flag is set as
				// already seen, so the menu opens straight on the stage.
				game.SetPrefs("{\"ints\":{\"introduction\":0,\"isSawOtameshiTutorial\":1}}");
				// GameRun turns each ';' into a command line and adds quit at the end, and
				// equalizerW is the first scene.
				var output = game.Launch("wait 4; click BT_MENU_btn; wait 1; show Dancer_Name_Label; click Dancer_Next_btn; wait 0.5; "
					+ "click Stage_Next_btn; wait 0.5; show Dancer_Name_Label; show Stage_Name_Label; click Decide_btn; wait 3; show prefab_Crab(Clone); show Menu_Table", "equalizerW");
				// Only two scenes load: the starting stage, then AR after Decide.
				Assert.Equal(new[] { "equalizerW", "AR" }, GameRun.Scenes(output));
				// The dancer label is shown twice, before and after Next, so the same label prefix
				// must match two different names.
				Assert.Contains(output, l => l.StartsWith("show Dancer_Name_Label:") && l.Contains("text=\"アルパカ\""));
				Assert.Contains(output, l => l.StartsWith("show Dancer_Name_Label:") && l.Contains("text=\"カニ\""));
				Assert.Contains(output, l => l.StartsWith("show Stage_Name_Label:") && l.Contains("text=\"AR\""));
				Assert.Contains(output, l => l.StartsWith("show prefab_Crab(Clone): active=true"));
				// After Decide the new dancer's clone is active and the menu table is hidden.
				Assert.Contains(output, l => l.StartsWith("show Menu_Table: active=false"));
			}
		}

		[Fact]
		public void TheStripsWrapAtBothEndsAndADragCentresABanner()
		{
			InProcess.Stage();
			InProcess.Click("BT_MENU_btn");
			Engine.Run(0.5f);
			var stages = Strip("Stage_ScrollView");
			// The stage strip opens on the current stage; Prev from the first entry wraps to
			// Live0000 and Next wraps back.
			Assert.Equal("EqualizerW0000", stages.GetSelectedKey());
			stages.OnClickPrev();
			Assert.Equal("Live0000", stages.GetSelectedKey());
			stages.OnClickNext();
			Assert.Equal("EqualizerW0000", stages.GetSelectedKey());

			var dancers = Strip("Dancer_ScrollView");
			Assert.Equal("Alpaca0000", dancers.GetSelectedKey());
			var banner = dancers.transform.Find("Banner3");
			banner.SendMessage("OnPress", true);
			// A 620-pixel drag to the left moves the strip about two banners, from Alpaca0000 to
			// Compass0000, once the press is released and a frame runs.
			banner.SendMessage("OnDrag", new Vector2(-620f, 0f));   // about two banners to the left
			banner.SendMessage("OnPress", false);
			Engine.Frame();
			Assert.Equal("Compass0000", dancers.GetSelectedKey());
			Assert.Null(GameObject.Find("MIYACHAN_Copyright_Label"));

			dancers.SetPage(11);      // an extension dancer shows its copyright and text box
			Assert.Equal("Branevan_Heart0000", dancers.GetSelectedKey());
			Assert.Equal(TextDefine.EXT_MIYACHAN, GameObject.Find("MIYACHAN_Copyright_Label").GetComponent<UILabel>().text);
			Assert.Equal("F_MENU-txtbox_miyachan@2x", GameObject.Find("Status_txt_spr").GetComponent<UISprite>().spriteName);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void RandomStagesTheDancersOfADrawnCharacterAndEachShakeDrawsAnother()
		{
			InProcess.Stage();
			InProcess.Click("BT_MENU_btn");
			Engine.Run(0.5f);
			var dancers = Strip("Dancer_ScrollView");
			// The page index is looked up in the select array, so the test follows that array's
			// order instead of a fixed number.
			dancers.SetPage(Resource00Util.CreateCharacterSelectArray().IndexOf("Random0000"));
			Assert.Equal("Random0000", dancers.GetSelectedKey());
			InProcess.Click("Decide_btn");
			Engine.Run(3f);
			// After Decide, the first dancer is an actual prefab clone, not the Random0000 entry.
			string first = Formation.sharedInstance.dancers[0].name;
			Assert.StartsWith("prefab_", first);
			InProcess.Do("shake; wait 2");
			Assert.StartsWith("prefab_", Formation.sharedInstance.dancers[0].name);
			// Each shake should draw a different character than the one before.
			Assert.NotEqual(first, Formation.sharedInstance.dancers[0].name);
			InProcess.Do("click PLAY_PLAY_btn; wait 1");
			// The main key stays Random0000 even though the dancers are drawn ones.
			Assert.Equal("Random0000", Formation.sharedInstance.mainCharacterKey);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ARentalDancerShowsTheRentalInfoCannotBeDecidedAndClosingWithoutAChangeLoadsNothing()
		{
			using (var server = new ServerRun("[{\"app_code\":\"Bulldog0000\"}]"))
			{
				// The server lists Bulldog0000, which makes that dancer rentable and puts it on
				// page 13.
				InProcess.Stage(serverUrl: server.Url);
				foreach (var window in new[] { "Loading_Window", "Generic_Window", "Generic_SubWindow", "REC_STOP_btn" })
					Assert.Null(GameObject.Find(window));      // hidden until the code asks for them
				InProcess.Click("BT_MENU_btn");
				Engine.Run(0.5f);
				var rentalInfo = GameObject.Find("Menu_Extension_Panel").GetComponent<UIPanel>();
				// The rental panel is invisible while Alpaca is selected and fades in half a
				// second after the rental dancer is selected.
				Assert.Equal(0f, rentalInfo.alpha);              // under Alpaca
				var dancers = Strip("Dancer_ScrollView");
				dancers.SetPage(13);
				Assert.Equal("Bulldog0000", dancers.GetSelectedKey());
				Engine.Run(0.5f);
				Assert.Equal(1f, rentalInfo.alpha);
				InProcess.Click("Decide_btn");
				Engine.Run(1f);
				// Deciding on a dancer that has not been rented keeps the menu open, shows the
				// disable notice and leaves the main character unchanged.
				Assert.True(GameObject.Find("Menu_Table") != null);
				Assert.Equal(TextDefine.DISABLE_RENTALDANCER, GameObject.Find("Generic_SubWindow/window_Label").GetComponent<UILabel>().text);
				Assert.Equal("Alpaca0000", Formation.sharedInstance.mainCharacterKey);

				InProcess.Click("Close_btn");
				Engine.Run(2f);
				// Closing with no change hides the menu without loading a scene, so equalizerW
				// stays loaded.
				Assert.Null(GameObject.Find("Menu_Table"));
				Assert.Equal("equalizerW", Engine.LoadedScene);
				Assert.Equal("Alpaca0000", Formation.sharedInstance.mainCharacterKey);
				Assert.Equal(0, Engine.ExceptionCount);
			}
		}
	}
}
