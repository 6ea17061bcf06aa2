// Test helpers for the tests that run the game's code in this process: they share the engine, so they
// run one at a time (the "engine" collection), each from a fresh start with its own settings.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	[CollectionDefinition("engine", DisableParallelization = true)]
	public class EngineCollection { }

	public static class InProcess
	{
		/// <summary>A fresh engine with a new persistent folder and the start's scene list.</summary>
		public static string Start(string serverUrl = "http://localhost:9")
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-inproc-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("GAME_PERSISTENT_DIR", dir);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", serverUrl);
			Environment.SetEnvironmentVariable("GAME_MUSIC_DIR", Directory.CreateDirectory(Path.Combine(dir, "Music")).FullName);
			Engine.Reset();
			Engine.SceneBuilder = Player.Scenes.Build;
			// a new launch: the values that the game keeps for one launch start again
			typeof(SaveData).GetField("mIsIntroduction", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
			return dir;
		}

		/// <summary>Starts a stage scene as a later launch (no introduction) and runs seconds of frames.</summary>
		public static void Stage(string scene = "equalizerW", float seconds = 3f, string serverUrl = "http://localhost:9")
		{
			Start(serverUrl);
			PlayerPrefs.SetInt("introduction", 0);
			Engine.LoadScene(scene);
			Engine.Run(seconds);
		}

		public static int Count<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>().Length; }

		/// <summary>Runs the start's commands (tap, hold, drag, pinch, shake, wait, click...), separated by ';'; returns what they printed.</summary>
		public static string Do(string commands)
		{
			var output = new StringWriter();
			var run = new Player.Commands(output);
			foreach (var c in commands.Split(';')) run.Run(c);
			return output.ToString();
		}

		/// <summary>The start's "click": the UI button of that name gets NGUI's OnClick, then a frame runs.</summary>
		public static void Click(string name)
		{
			var button = Player.Commands.Find(name, false);
			Assert.True(button != null, "no active button " + name);
			button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Engine.Frame();
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

		/// <summary>The player loads the song from its file and plays it.</summary>
		public static void PlaySong(string file)
		{
			var pm = PlayManager.sharedInstance;
			pm.SetURL("file://" + file);
			pm.StartCoroutine(pm.LoadAudioClip());
			Frames(2);
			pm.Play();
		}
	}

	/// <summary>The game server stand-in, started on a free loopback port with a products file.</summary>
	public sealed class ServerRun : IDisposable
	{
		readonly Process process;
		readonly List<string> lines = new List<string>();
		public readonly string ProductsFile = Path.GetTempFileName();
		public readonly string Url;

		public ServerRun(string productsJson)
		{
			File.WriteAllText(ProductsFile, productsJson);
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://localhost:" + port;
			var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
			psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
			psi.ArgumentList.Add(port.ToString());
			psi.ArgumentList.Add(ProductsFile);
			process = Process.Start(psi);
			string first = process.StandardOutput.ReadLine();
			if (first == null || !first.StartsWith("listening")) throw new Exception("the server did not start");
			new System.Threading.Thread(() =>
			{
				string line;
				while ((line = process.StandardOutput.ReadLine()) != null) lock (lines) lines.Add(line);
			}) { IsBackground = true }.Start();
		}

		/// <summary>What the server recorded from the game's posts.</summary>
		public List<string> Recorded()
		{
			System.Threading.Thread.Sleep(100);
			lock (lines) return new List<string>(lines);
		}

		public void Dispose()
		{
			try { process.Kill(); } catch (InvalidOperationException) { }
			process.Dispose();
			File.Delete(ProductsFile);
		}
	}
}
