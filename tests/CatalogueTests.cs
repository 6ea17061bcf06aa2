/*
 * Checks the game's catalogue and texts: the order of the character and stage lists, how a rental
 * dancer joins the character list once the product server lists it, dialog texts by language,
 * catalogue lookups, and JsonUtility.GetProperty on MiniJSON output. The server tests rewrite the
 * server's products file and pause and resume the game so that it fetches the list again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The catalogue and the texts.</summary>
	[Collection("engine")]
	public class CatalogueTests
	{
		/// <summary>
		/// Every character id in the order the select list is expected to give them; the rental
		/// Bulldog is left out while the server does not list it.
		/// </summary>
		static readonly string[] ById =
		{
			"Branevan0000", "Frog0000", "Beetle0000", "Alpaca0000", "Crab0000", "Compass0000", "Parakeet0000", "KonnyakuL0000",
			"Mimela0000", "Banana_NonPeeled0000", "Banana_Peeled0000", "Branevan_Heart0000", "Branevan_Fat0000", "Bulldog0000",
			"KamiNari0000", "Random0000"
		};

		[Fact]
		public void ListsComeInIdOrderWithTheRentalDancerOnlyOnceTheServerListsIt()
		{
			using (var server = new ServerRun("[{\"app_code\":\"Frog0000\"}]"))
			{
				// Two frames give the game time to start and ask the server for its list, which
				// names only the Frog.
				InProcess.Start(server.Url);
				InProcess.Frames(2);
				Assert.Equal(ById.Where(k => k != "Bulldog0000"), Resource00Util.CreateCharacterSelectArray().Cast<string>());
				Assert.Equal(new[] { "EqualizerW0000", "AR0000", "Live0000" }, Resource00Util.CreateStageSelectArray().Cast<string>());

				// Rewriting the products file, then pausing and resuming, makes the game fetch the
				// list again; it now names the Bulldog, which joins the list at its id's place.
				File.WriteAllText(server.ProductsFile, "[{\"app_code\":\"Bulldog0000\"}]");
				InProcess.Do("pause; resume; wait 0.1");
				Assert.Equal(ById, Resource00Util.CreateCharacterSelectArray().Cast<string>());
				Assert.Equal(RentalDancerManager.DancerStatus.RANTAL, RentalDancerManager.sharedInstance.GetDancerStatus("Bulldog0000"));
			}
		}

		[Fact]
		public void ARentalDancerIsLeftOutBeforeTheListComes()
		{
			// With no list from the server, the rented dancer stays out while an owned one stays
			// active.
			InProcess.Start("http://localhost:9");
			InProcess.Frames(2);
			Assert.DoesNotContain("Bulldog0000", Resource00Util.CreateCharacterSelectArray().Cast<string>());
			Assert.Equal(RentalDancerManager.DancerStatus.ACTIVE, RentalDancerManager.sharedInstance.GetDancerStatus("Frog0000"));
		}

		/// <summary>TextDefine takes its language once, so each language gets a fresh copy of the game's code.</summary>
		static string DialogText(string language, string field)
		{
			// The variable is set before the assembly loads so that TextDefine's static fields
			// read it. The collectible load context gives a new copy of the type on each call, and
			// the finally block clears the variable for the tests that follow.
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
			try
			{
				var context = new AssemblyLoadContext(language, true);
				var game = context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Assembly-CSharp.dll"));
				return (string)game.GetType("TextDefine").GetField(field).GetValue(null);
			}
			finally { Environment.SetEnvironmentVariable("GAME_LANGUAGE", null); }
		}

		[Fact]
		public void DialogTextsComeInTheDevicesLanguage()
		{
			InProcess.Start();
			Assert.Equal("はい", DialogText("Japanese", "DIALOG_YES"));
			Assert.Equal("Yes", DialogText("English", "DIALOG_YES"));
			// French has no texts of its own here and gives the English one.
			Assert.Equal("No", DialogText("French", "DIALOG_NO"));
		}

		[Fact]
		public void TheCatalogueGivesEachCharactersModelDanceAndStageScene()
		{
			InProcess.Start();
			Assert.Equal(new[] { "Nari" }, ResourceData.GetCharacterSubNames("KamiNari0000"));
			Assert.Empty(ResourceData.GetCharacterSubNames("Frog0000"));
			Assert.Equal(DanceChangeState.YESplus, ResourceData.GetCharacterDanceChange("Crab0000"));
			Assert.Equal("Live", ResourceData.GetStageSceneName("Live0000"));
			Assert.DoesNotContain("Random0000", ResourceData.GetCharacterKeys());
			Assert.Equal(12, ResourceData.GetCharacterDanceNames().Distinct().Count());
			Assert.Equal("EqualizerW0000", SaveData.GetStageKey());
			Assert.Equal("equalizerW", DebugSettings.sharedInstance.stagesHash["EqualizerW0000"]);
			Assert.Equal("d012_hiphop01", DebugSettings.sharedInstance.characterDancesHash["Bulldog0000"]);
		}

		[Fact]
		public void GetPropertyGivesWholeNumbersAsIntAndADefaultForAMissingKey()
		{
			// The large number is past the int range and comes back as long, while 3 comes back as
			// int and 1.5 as double.
			var dict = MiniJSON.Json.Deserialize("{\"ID\":3,\"big\":9000000000,\"rate\":1.5,\"name\":\"x\",\"none\":null}") as IDictionary<string, object>;
			Assert.Equal(3, (int)JsonUtility.GetProperty(dict, "ID"));
			Assert.Equal(9000000000L, (long)JsonUtility.GetProperty(dict, "big"));
			Assert.Equal(1.5, (double)JsonUtility.GetProperty(dict, "rate"));
			Assert.Equal("x", (string)JsonUtility.GetProperty(dict, "name"));
			Assert.Null(JsonUtility.GetProperty(dict, "missing"));
			// With a default, a missing key, a null value and a null dictionary all give the
			// default; without one, a missing key gives null.
			Assert.Equal(0, (int)JsonUtility.GetProperty(dict, 0, "missing"));
			Assert.Equal(0, (int)JsonUtility.GetProperty(dict, 0, "none"));
			Assert.Equal(3, (int)JsonUtility.GetProperty(dict, 0, "ID"));
			Assert.Equal(0, (int)JsonUtility.GetProperty(null, 0, "ID"));
		}
	}
}
