/*
 * Tests the launch path through GameRun: each launch runs a command script, and GameRun.Scenes
 * lists the scenes it loaded in order. A second launch of the same GameRun skips the tutorial, so
 * state saved by the first launch carries over to it.
 */
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>The start: the title screen leads to the tutorial and the stage.</summary>
	public class StartTests
	{
		[Fact]
		public void FirstLaunchGoesThroughTheTutorialToTheStageAndLaterLaunchesGoStraightThere()
		{
			using (var game = new GameRun())
			{
				var first = game.Launch("wait 4; tap 300 600; wait 0.5; tap 300 600; wait 0.5; tap 300 600; wait 2");
				// "01Tutrial" is the scene name as loaded.
				Assert.Equal(new[] { "00Title", "01Tutrial", "equalizerW" }, GameRun.Scenes(first));

				var later = game.Launch("wait 3.5");
				Assert.Equal(new[] { "00Title", "equalizerW" }, GameRun.Scenes(later));
			}
		}

		[Fact]
		public void LaterLaunchLoadsTheSavedStageAndATapCutsTheTitleShort()
		{
			using (var game = new GameRun())
			{
				// A saved "Stage Key" of "Live0000" must lead to the Live scene.
				game.SetPrefs("{\"ints\":{\"isSawOtameshiTutorial\":1},\"strings\":{\"Stage Key\":\"Live0000\"}}");
				// Only 1.3 s in total passes, less than the 3.5 s a plain later launch waits.
				var output = game.Launch("wait 0.7; tap 300 600; wait 0.6");
				Assert.Equal(new[] { "00Title", "Live" }, GameRun.Scenes(output));
			}
		}

		[Fact]
		public void TheTutorialWaitsForEachPage()
		{
			using (var game = new GameRun())
			{
				// a finger held on the second page turns that page only
				var output = game.Launch("wait 4; tap 300 600; wait 0.5; hold 300 600 0.5; wait 5; show Sprite_0; show Sprite_1; show Sprite_2");
				Assert.Equal(new[] { "00Title", "01Tutrial" }, GameRun.Scenes(output));
				// Only Sprite_2 is left visible, so the 0.5 s hold turned one page rather than
				// several.
				Assert.Contains(output, l => l.StartsWith("show Sprite_0:") && l.Contains("alpha=0.00"));
				Assert.Contains(output, l => l.StartsWith("show Sprite_1:") && l.Contains("alpha=0.00"));
				Assert.Contains(output, l => l.StartsWith("show Sprite_2:") && l.Contains("alpha=1.00"));
			}
		}
	}
}
