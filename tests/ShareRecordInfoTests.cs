/*
 * Covers photo sharing and the information screen in separate game processes, reading their
 * printed lines, and covers video recording in this process by reading LobiRecScene and
 * GoogleAnalyticsV4 state. LaterLaunch prefs skip the introduction and the tutorial and save
 * Live0000 as the stage. SharedImage pulls the image path out of the single share line.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Photo sharing, video recording and the information screen.</summary>
	[Collection("engine")]
	public class ShareRecordInfoTests
	{
		const string LaterLaunch = "{\"ints\":{\"introduction\":0,\"isSawOtameshiTutorial\":1},\"strings\":{\"Stage Key\":\"Live0000\"}}";

		static string SharedImage(System.Collections.Generic.IEnumerable<string> output)
		{
			// Single fails if no share happened or if more than one did; the path follows "
			// image=", which is 7 characters.
			var line = output.Single(l => l.StartsWith("SocialConnector.Share: text=#aDanza #アルパカ "));
			return line.Substring(line.IndexOf(" image=") + 7);
		}

		[Fact]
		public void ASharedPhotoIsANewCaptureHandedToTheShareSheetWithTheDancersName()
		{
			using (var game = new GameRun())
			{
				game.SetPrefs(LaterLaunch);
				// The tap lands at the centre of GameRun's 720x1280 screen.
				var output = game.Launch("wait 4; click PLAY_SHARE_btn; wait 2.5; show UISNSPhoto; tap 360 640; wait 1.5; show UISNSPhoto", "Live");
				Assert.Contains(output, l => l.StartsWith("show UISNSPhoto: active=true"));
				Assert.Contains(output, l => l.StartsWith("show UISNSPhoto: active=false"));
				string first = SharedImage(output);
				Assert.True(File.Exists(first));
				// Captures are saved under the persistent folder with a CF prefix.
				Assert.StartsWith(Path.Combine(game.PersistentDir, "CF"), first);

				// the next launch clears the old captures and counts on from the kept counter
				output = game.Launch("wait 4; click PLAY_SHARE_btn; wait 2.5; tap 360 640; wait 1.5", "Live");
				string second = SharedImage(output);
				Assert.False(File.Exists(first));
				// After the two-character prefix the name is a hexadecimal counter, so CF1A would
				// be followed by CF1B.
				Assert.Equal(System.Convert.ToInt64(Path.GetFileNameWithoutExtension(first).Substring(2), 16) + 1,
					System.Convert.ToInt64(Path.GetFileNameWithoutExtension(second).Substring(2), 16));
			}
		}

		[Fact]
		public void TheInformationScreensButtonsWorkAndItsCloseReturnsToTheSavedStage()
		{
			using (var game = new GameRun())
			{
				game.SetPrefs(LaterLaunch);
				var output = game.Launch("wait 4; click PLAY_INFO_btn; wait 2; click FAQ_btn; click lobiPlay_btn; click Site_href_btn; "
					+ "click closeButton_btn; wait 2; show UI Root", "Live");
				// The information screen is its own scene, and its close button returns to the
				// saved Live stage.
				Assert.Equal(new[] { "Live", "03Information", "Live" }, GameRun.Scenes(output));
				Assert.Contains("OpenURL: https://support.example/ja/faq/android/", output);
				Assert.Contains("LobiRecBridge: Lobi Play opened", output);
				Assert.Contains("OpenURL: https://www.game-site.example/", output);
				Assert.Contains(output, l => l.StartsWith("show UI Root: active=true"));
			}
		}

		[Fact]
		public void ARecordingStartedAndStoppedReachesThePostViewAndItsResultReachesAnalytics()
		{
			InProcess.Stage();
			var recorder = Object.FindObjectOfType<LobiRecScene>();
			// The scripted post result reports a try and a Twitter share, which analytics logs as
			// the PostVideo/Twitter event.
			recorder.SetTestPostResult("{\"try_post\":1,\"twitter_share\":1}");
			InProcess.Click("REC_PLAY_btn");
			Engine.Run(2f);
			Assert.True(recorder.isCapturing);
			InProcess.Click("REC_STOP_btn");
			Engine.Run(2f);
			Assert.False(recorder.isCapturing);
			Assert.Equal(1, recorder.postViewsPresented);
			var analytics = Object.FindObjectOfType<GoogleAnalyticsV4>();
			Assert.True(analytics.sessionStarted);
			Assert.Contains("event:Main/PostVideo/Twitter/0", analytics.hits);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void TheRecordTimerStopsAtRecTimeShowsItsCountdownEachTimeAndASwipeUpOnTheRecordButtonOpensLobiPlay()
		{
			InProcess.Stage();
			var recorder = Object.FindObjectOfType<LobiRecScene>();
			InProcess.Click("REC_PLAY_btn");
			// Seventeen seconds is past the 15-second limit plus its margin, so the capture has
			// stopped on its own.
			Engine.Run(17f);
			Assert.False(recorder.isCapturing);
			Assert.InRange(recorder.capturedSeconds, 15.4f, 15.6f);       // recTime 15 and its half-second margin
			Assert.Equal(1, recorder.postViewsPresented);
			Assert.Null(GameObject.Find("REC_TIMER_label"));
			InProcess.Click("REC_PLAY_btn");
			Engine.Run(2f);
			// Two seconds into a new recording the countdown reads 15 − 2 = 13.
			Assert.Equal("13", GameObject.Find("REC_TIMER_label").GetComponent<UILabel>().text);
			// This lets the second recording finish before the swipe.
			Engine.Run(15f);

			InProcess.Do("drag 640 80 640 500 0.1; wait 2");                // up from REC_PLAY_btn
			Assert.Equal(1, recorder.playViewsPresented);
		}
	}
}
