// Test helper: starts the program the way the README does (the start, player.dll, from this folder) with
// its settings, feeds it commands, and gives back what it printed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Tests
{
	public sealed class GameRun : IDisposable
	{
		public readonly string PersistentDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

		public GameRun()
		{
			Directory.CreateDirectory(PersistentDir);
			Settings["GAME_PERSISTENT_DIR"] = PersistentDir;
			Settings["GAME_SERVER_URL"] = "http://localhost:9";
			Settings["GAME_MUSIC_DIR"] = Directory.CreateDirectory(Path.Combine(PersistentDir, "Music")).FullName;
			Settings["GAME_EXTERNAL_STORAGE"] = "";
			Settings["GAME_LANGUAGE"] = "English";
			Settings["GAME_SCREEN"] = "720x1280";
		}

		/// <summary>One launch: starts the scene (the title when null), runs the commands, returns the output lines.</summary>
		public List<string> Launch(string commands, string scene = null)
		{
			var psi = new ProcessStartInfo("dotnet")
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
				UseShellExecute = false, WorkingDirectory = AppContext.BaseDirectory
			};
			psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
			if (scene != null) psi.ArgumentList.Add(scene);
			foreach (var s in Settings) psi.Environment[s.Key] = s.Value;
			using (var p = Process.Start(psi))
			{
				var stderr = p.StandardError.ReadToEndAsync();
				var stdout = p.StandardOutput.ReadToEndAsync();
				p.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
				p.StandardInput.Close();
				if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException("the game did not end"); }
				string err = stderr.Result;
				if (err.Length > 0) throw new Exception("the game wrote errors: " + err);
				return stdout.Result.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
			}
		}

		/// <summary>The scenes that a run's output says were loaded, in order.</summary>
		public static List<string> Scenes(IEnumerable<string> output)
		{
			return output.Where(l => l.StartsWith("[scene] ")).Select(l => l.Substring(8)).ToList();
		}

		/// <summary>Writes PlayerPrefs as an earlier launch would have left them.</summary>
		public void SetPrefs(string json) { File.WriteAllText(Path.Combine(PersistentDir, "PlayerPrefs.json"), json); }

		public void Dispose() { try { Directory.Delete(PersistentDir, true); } catch (IOException) { } }
	}
}
