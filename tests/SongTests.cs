/*
 * Tests the song picker on the stage scene by launching a fresh game run from "equalizerW" with a
 * scripted command string, then searching the returned output for "show" lines. Game writes a
 * music album of a cover image plus the given files before launch. A titled entry becomes a real
 * MP3 and an untitled one becomes junk bytes, so one helper serves both the playable and the
 * broken cases. In every list these tests read, Cell0 holds the built-in song "Ayumingo", so
 * device files start at Cell1.
 */
using System.IO;
using Xunit;

namespace Tests
{
	/// <summary>Choosing and playing music.</summary>
	public class SongTests
	{
		/// <summary>
		/// Builds an unlaunched run; each tuple is a file name and an MP3 title, and a null title
		/// makes a file that is not MP3 data.
		/// </summary>
		static GameRun Game(params (string name, string title)[] songs)
		{
			var game = new GameRun();
			// These prefs let the launch reach the stage without the tutorial pages, which
			// StartTests shows a fresh first launch goes through.
			game.SetPrefs("{\"ints\":{\"introduction\":0,\"isSawOtameshiTutorial\":1}}");
			// The album folder is created inside whatever directory the run's GAME_MUSIC_DIR
			// setting names.
			string album = Directory.CreateDirectory(Path.Combine(game.Settings["GAME_MUSIC_DIR"], "Album")).FullName;
			var cover = new UnityEngine.Texture2D(4, 4);
			// The cover is a blank 4x4 texture encoded as PNG.
			File.WriteAllBytes(Path.Combine(album, "cover.png"), cover.EncodeToPNG());
			foreach (var (name, title) in songs)
			{
				// Five bytes that cannot decode as MP3, used by the error-dialog test.
				if (title == null) File.WriteAllBytes(Path.Combine(album, name), new byte[] { 1, 2, 3, 4, 5 });
				else Mp3.Write(Path.Combine(album, name), 2f, true, title: title, artist: "Band");
			}
			return game;
		}

		[Fact]
		public void TheListShowsTheBuiltInSongAndTheDevicesFilesAndPickingOnePlaysIt()
		{
			using (var game = Game(("a.mp3", "First Song"), ("b.mp3", "Second Song")))
			{
				var output = game.Launch("wait 4; click PLAY_SELECT_btn; wait 1; show Cell0/Label; show Cell1/Label; show Cell2/Label; "
					+ "show Artwork; click Cell2; wait 1; show MusicInfo_Label; show PLAY_STOP_btn; show Artwork", "equalizerW");
				// Both Artwork forms must appear, one with no texture and one with an empty
				// texture name, since the artwork is shown before and after a song is picked.
				Assert.Contains(output, l => l.StartsWith("show Artwork:") && l.Contains("texture=none"));
				Assert.Contains(output, l => l.StartsWith("show Artwork:") && l.Contains("texture=\"\""));
				Assert.Contains(output, l => l.StartsWith("show Cell0/Label:") && l.Contains("text=\"Ayumingo\""));
				Assert.Contains(output, l => l.StartsWith("show Cell1/Label:") && l.Contains("text=\"First Song\""));
				Assert.Contains(output, l => l.StartsWith("show Cell2/Label:") && l.Contains("text=\"Second Song\""));
				Assert.Contains(output, l => l.StartsWith("show MusicInfo_Label:") && l.Contains("text=\"Second Song/Band\""));
				Assert.Contains(output, l => l.StartsWith("show PLAY_STOP_btn: active=true"));
			}
		}

		[Fact]
		public void NextAndPreviousWrapAroundTheList()
		{
			using (var game = Game(("a.mp3", "First Song"), ("b.mp3", "Second Song")))
			{
				// The list is Ayumingo, First Song, Second Song; Next from Second Song (index 2)
				// wraps to index 0, then Prev wraps back to index 2 and Prev again reaches index
				// 1, First Song.
				var output = game.Launch("wait 4; click PLAY_SELECT_btn; wait 1; click Cell2; wait 1; click PLAY_NEXT_btn; wait 1; show MusicInfo_Label; "
					+ "click PLAY_PREV_btn; wait 1; click PLAY_PREV_btn; wait 1; show MusicInfo_Label", "equalizerW");
				Assert.Contains(output, l => l.StartsWith("show MusicInfo_Label:") && l.Contains("text=\"Ayumingo\""));
				Assert.Contains(output, l => l.StartsWith("show MusicInfo_Label:") && l.Contains("text=\"First Song/Band\""));
			}
		}

		[Fact]
		public void AFileThatIsNotMp3ShowsTheErrorDialog()
		{
			using (var game = Game(("broken.mp3", null)))
			{
				// Cell1 is the broken file; after the error dialog the play button must be active,
				// so nothing is playing.
				var output = game.Launch("wait 4; click PLAY_SELECT_btn; wait 1; click Cell1; wait 1; show Generic_SubWindow/window_Label; show PLAY_PLAY_btn", "equalizerW");
				Assert.Contains(output, l => l.StartsWith("show Generic_SubWindow/window_Label: active=true") && l.Contains("This song can't be played."));
				Assert.Contains(output, l => l.StartsWith("show PLAY_PLAY_btn: active=true"));
			}
		}

		[Fact]
		public void WithoutAMusicFolderOnlyTheBuiltInSongIsListedAndItPlays()
		{
			using (var game = new GameRun())
			{
				game.SetPrefs("{\"ints\":{\"introduction\":0,\"isSawOtameshiTutorial\":1}}");
				game.Settings["GAME_MUSIC_DIR"] = Path.Combine(game.PersistentDir, "missing");
				// The music directory does not exist and the card directory is empty, so the
				// device scan finds nothing and the list must end after the built-in song without
				// an Exception line.
				game.Settings["GAME_EXTERNAL_STORAGE"] = Directory.CreateDirectory(Path.Combine(game.PersistentDir, "card")).FullName;   // a card without a Music folder
				var output = game.Launch("wait 4; click PLAY_SELECT_btn; wait 1; show Cell0/Label; show Cell1; click Cell0; wait 1; show PLAY_STOP_btn", "equalizerW");
				Assert.Contains(output, l => l.StartsWith("show Cell0/Label:") && l.Contains("text=\"Ayumingo\""));
				Assert.Contains("show Cell1: none", output);
				Assert.Contains(output, l => l.StartsWith("show PLAY_STOP_btn: active=true"));
				Assert.DoesNotContain(output, l => l.StartsWith("Exception:"));
			}
		}
	}
}
