/*
 * Drives the on-screen console, the music keys and the asset-bundle manager of a staged scene
 * inside this process, through the command runner and direct calls, then checks their state. Each
 * test begins with InProcess.Stage, which resets the shared engine, so the tests run one at a time
 * in the "engine" collection.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The debug tools on the stage: the on-screen console, the music keys, the asset-bundle manager.</summary>
	[Collection("engine")]
	public class DebugTests
	{
		[Fact]
		public void TheConsoleShowsALoggedErrorUnderErrorNotUnderLogBesideTheMemoryOverlay()
		{
			InProcess.Stage();
			// The console button's name carries its state, so the same toggle is later printed as
			// Console:True once the console is shown.
			InProcess.Do("click Console:False");
			Assert.True(Object.FindObjectOfType<GUIConsole>().isShow);
			Debug.LogError("a debug fault");
			// "show Debug" prints the console's lines with a "show GUI:" prefix, and the memory
			// overlay's "total:" line appears beside the error.
			string shown = InProcess.Do("click Error; show Debug");
			Assert.Contains("show GUI: a debug fault", shown);
			Assert.Contains("show GUI: total:", shown);
			// Under the Log filter the error line is gone, but the toggle's own label still shows.
			shown = InProcess.Do("click Log; show Debug");
			Assert.DoesNotContain("a debug fault", shown);
			Assert.Contains("show GUI: Console:True", shown);
		}

		[Fact]
		public void TheMusicKeysPlayRewindAndPause()
		{
			InProcess.Stage();
			var player = Object.FindObjectOfType<BGMPlayer>();
			var music = player.GetComponent<AudioSource>();
			InProcess.Do("key P;wait 1");
			// One second of frames should leave the clip more than 0.9 s in, which allows for
			// frame steps.
			Assert.True(music.isPlaying && music.time > 0.9f);
			InProcess.Do("key R");
			Assert.True(music.time < 0.1f);
			InProcess.Do("key P;key Space");
			Assert.False(music.isPlaying);
			Assert.True(player.isShowDebugButton);
			Assert.Equal(0, Engine.ExceptionCount);
		}

		[Fact]
		public void ABundleOperationIsDoneAtOnceWithItsAssetOrItsError()
		{
			InProcess.Stage();
			var found = AssetBundleManager.LoadAssetAsync("alpaca.unity3d", "prefab_Alpaca", typeof(GameObject));
			var missing = AssetBundleManager.LoadAssetAsync("nothing.unity3d", "prefab_Nothing", typeof(GameObject));
			// MoveNext is false on the first call, so each operation is already complete without
			// running a frame, whether the bundle exists or not.
			Assert.False(found.MoveNext());
			Assert.Equal("prefab_Alpaca", found.GetAsset<GameObject>().name);
			Assert.False(missing.MoveNext());
			Assert.Null(missing.GetAsset<GameObject>());
			// Unloading here means the loader below starts from a bundle that is not held.
			AssetBundleManager.UnloadAssetBundle("alpaca.unity3d");

			// a bundle only preloaded is let go, so a later load of it finds its asset
			var loader = Formation.sharedInstance.GetComponent<LoadAssetFromAssetBundle>();
			// A null result only preloads the bundle; the second LoadAsset with a result object
			// must still find the asset.
			loader.StartCoroutine(loader.LoadAsset<GameObject>(null, "prefab_Alpaca", "alpaca"));
			InProcess.Frames(2);
			var result = new ResultLoadAsset<GameObject>();
			loader.StartCoroutine(loader.LoadAsset(result, "prefab_Alpaca", "alpaca"));
			InProcess.Frames(2);
			Assert.Equal("prefab_Alpaca", result.asset.name);
			Assert.Equal(0, Engine.ExceptionCount);
		}
	}
}
