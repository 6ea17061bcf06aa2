/*
 * Exercises rental dancers against a game server process launched by ServerRun and its products
 * list. The tests use the menu, the rewarded-video test switch and the RentalDancerManager status.
 * StartedAgo rewrites a rental's start time through reflection so that its time limit can be
 * reached without waiting. Each test checks the dialog texts, the status, the main character, and
 * what the server recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Rental dancers: a rewarded video unlocks one for its rental time.</summary>
	[Collection("engine")]
	public class RentalTests
	{
		/// <summary>
		/// A products list that names Bulldog0000, which makes that dancer rentable.
		/// </summary>
		const string Listed = "[{\"app_code\":\"Bulldog0000\"}]";
		static RentalDancerManager Rentals { get { return RentalDancerManager.sharedInstance; } }
		static string Dialog(string window) { return GameObject.Find(window + "/window_Label").GetComponent<UILabel>().text; }

		/// <summary>
		/// Page 13 of the dancer strip is Bulldog0000, as the menu tests assert.
		/// </summary>
		static void ChooseBulldogInTheMenu()
		{
			InProcess.Click("BT_MENU_btn");
			Engine.Run(0.5f);
			UIManager.sharedInstance._DANCERSCROLLVIEW.GetComponent<ScrollBanner>().SetPage(13);
			InProcess.Click("Decide_btn");
		}

		/// <summary>Moves a rental's start back, as if it had begun that many seconds ago.</summary>
		static void StartedAgo(string key, double seconds)
		{
			// dicActiveDancer is private and maps a dancer key to its start time in DateTime
			// ticks, so subtracting 580 seconds' worth of ticks puts the start 580 s in the past.
			var active = (IDictionary<string, object>)typeof(RentalDancerManager).GetField("dicActiveDancer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Rentals);
			active[key] = DateTime.Now.Ticks - TimeSpan.FromSeconds(seconds).Ticks;
		}

		[Fact]
		public void WatchingTheVideoToTheEndRentsTheDancerAndTheServerRecordsIt()
		{
			using (var server = new ServerRun(Listed))
			{
				InProcess.Stage(serverUrl: server.Url);
				// RANTAL is the status of a dancer that is listed but not yet rented.
				Assert.Equal(RentalDancerManager.DancerStatus.RANTAL, Rentals.GetDancerStatus("Bulldog0000"));
				// true makes the test video play to the end.
				UnityEngine.Object.FindObjectOfType<AdfurikunMovieRewardUtility>().SetTestVideo(true);
				ChooseBulldogInTheMenu();
				Assert.Equal(TextDefine.ASK_RENTALDANCER, Dialog("Generic_Window"));
				InProcess.Click("positive_button");
				Engine.Run(2f);
				Assert.Equal(TextDefine.SUCCESS_PLAYREWARD, Dialog("Generic_SubWindow"));
				Assert.Equal(RentalDancerManager.DancerStatus.ACTIVE, Rentals.GetDancerStatus("Bulldog0000"));
				// The server records the post with user_id=-1 and the product code.
				Assert.Contains("recorded user_id=-1 product_app_code=Bulldog0000", server.Recorded());
				// Two seconds after renting, the ten-minute countdown reads 09:58 or so, so it
				// begins "09:5".
				Assert.StartsWith(TextDefine.INFO_RENTALDANCER_ACTIVE + "\n09:5", GameObject.Find("RentalTimeDuring_Label").GetComponent<UILabel>().text);

				InProcess.Click("ok_button");      // deciding again now chooses the rented dancer
				Engine.Run(2f);
				Assert.Equal("Bulldog0000", Formation.sharedInstance.mainCharacterKey);
				Assert.Equal(0, Engine.ExceptionCount);
			}
		}

		[Fact]
		public void WithoutAVideoOrWithOneCutShortTheDancerStaysForRent()
		{
			using (var server = new ServerRun(Listed))
			{
				InProcess.Stage(serverUrl: server.Url);
				ChooseBulldogInTheMenu();                            // no video is prepared
				Assert.Equal(TextDefine.DISABLE_RENTALDANCER, Dialog("Generic_SubWindow"));
				InProcess.Click("ok_button");

				// false makes the test video stop short.
				UnityEngine.Object.FindObjectOfType<AdfurikunMovieRewardUtility>().SetTestVideo(false);
				InProcess.Click("Decide_btn");
				InProcess.Click("positive_button");
				Engine.Run(2f);
				Assert.Equal(TextDefine.FAIL_PLAYREWARD, Dialog("Generic_SubWindow"));
				Assert.Equal(RentalDancerManager.DancerStatus.RANTAL, Rentals.GetDancerStatus("Bulldog0000"));
				// A failed video posts nothing to the server.
				Assert.Empty(server.Recorded());
			}
		}

		[Fact]
		public void ARentalShowsItsTimerAtTheEndAndExpiresBackToAlpaca()
		{
			using (var server = new ServerRun(Listed))
			{
				InProcess.Stage(serverUrl: server.Url);
				// Activates the rental directly, then sets the main character and rebuilds the
				// dancers, without going through the menu.
				Rentals.SetRentalActive("Bulldog0000");
				Formation.sharedInstance.SendMessage("SetMainCharacterKey", "Bulldog0000");
				Formation.sharedInstance.SendMessage("SetFormation", FormationFlag.UpdateDancer);
				Engine.Run(2f);
				// With a 600 s rental, 580 s back plus one more second leaves about 19 s, so the
				// timer reads "00:00:1" and moves to its show position.
				StartedAgo("Bulldog0000", 580);
				Engine.Run(1f);
				Assert.StartsWith("00:00:1", UIManager.sharedInstance._RENTALTIMER_LABEL.text);
				Assert.Equal(UIManager.sharedInstance._RENTALTIMER_SHOW.position, UIManager.sharedInstance._RENTALTIMER.transform.position);

				// 601 s is past the limit, so the rental ends, the status returns to RANTAL and
				// the main character returns to Alpaca.
				StartedAgo("Bulldog0000", 601);
				Engine.Run(2f);
				Assert.Equal(RentalDancerManager.DancerStatus.RANTAL, Rentals.GetDancerStatus("Bulldog0000"));
				Assert.Equal("Alpaca0000", Formation.sharedInstance.mainCharacterKey);
				Assert.Equal(0, Engine.ExceptionCount);
			}
		}

		[Fact]
		public void ADancerTheListDoesNotNameOrAListNotYetCome_IsDisabled()
		{
			// A list that names only Frog0000 disables Bulldog0000 and removes it from the select
			// array.
			using (var server = new ServerRun("[{\"app_code\":\"Frog0000\"}]"))
			{
				InProcess.Stage(serverUrl: server.Url);
				Assert.Equal(RentalDancerManager.DancerStatus.DISABLE, Rentals.GetDancerStatus("Bulldog0000"));
				Assert.DoesNotContain("Bulldog0000", Resource00Util.CreateCharacterSelectArray().Cast<string>());
			}
			// With the default server URL no list arrives, so rentals are off and Bulldog0000 is
			// disabled, while Alpaca0000 stays ACTIVE.
			InProcess.Stage(serverUrl: "http://localhost:9");
			Assert.False(Rentals.isEnable());
			Assert.Equal(RentalDancerManager.DancerStatus.DISABLE, Rentals.GetDancerStatus("Bulldog0000"));
			Assert.Equal(RentalDancerManager.DancerStatus.ACTIVE, Rentals.GetDancerStatus("Alpaca0000"));
		}
	}
}
