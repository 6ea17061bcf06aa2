/*
 * Produces numbered capture file names from a tick counter persisted in PlayerPrefs, and clears
 * old captures. CheckAndInitialize seeds the counter when its stored key is absent and deletes
 * earlier captures, so it belongs before the first newFileName read. Each newFileName read
 * advances the counter and records the full path in currentAbsolutePath.
 */
using UnityEngine;
using System.IO;

public static class CapturedInfo
{
	/// <summary>
	/// The counter is written as lowercase hex padded to at least eight digits, so a counter of 6
	/// gives "CF00000006.png".
	/// </summary>
	public const string capturedFormat = "CF{0:x8}.png";

	public static string newFileName
	{
		get
		{
			long currentTicks = PlayerPrefsX.GetLong("CapturedTicks");
			PlayerPrefsX.SetLong("CapturedTicks", ++currentTicks);

			string fileName = string.Format(capturedFormat, currentTicks);
			currentAbsolutePath = Path.Combine(folder, fileName);
			// On iOS and Android the caller gets only the bare file name; currentAbsolutePath
			// still holds the full path.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				return fileName;
			}
			return currentAbsolutePath;
		}
	}

	public static string currentAbsolutePath;

	public static string folder
	{
		get
		{
			switch ( Application.platform ) {
			case RuntimePlatform.IPhonePlayer:
				return Application.persistentDataPath;
			case RuntimePlatform.Android:
				return Application.persistentDataPath;
			default:
				return Application.persistentDataPath;
			}
		}
	}

	public static void CheckAndInitialize()
	{
		if (!PlayerPrefs.HasKey("CapturedTicks_lowBits")) {
			var value = System.DateTime.Today.Ticks;
			PlayerPrefsX.SetLong("CapturedTicks", value);
		}

		var path = folder;
		var files = Directory.GetFiles(path, "*.png", SearchOption.TopDirectoryOnly);
		foreach (var file in files) {
			// Only top-level PNG files whose names start with "CF" are deleted; other PNGs in the
			// folder stay.
			if (Path.GetFileName(file).StartsWith("CF")) {
				File.Delete(file);
				Debug.Log("Delete:" + file);
			}
		}
	}
}
