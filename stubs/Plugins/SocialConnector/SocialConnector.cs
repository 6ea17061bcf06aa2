// Stand-in for the native share-sheet plug-in SocialConnector: it records what it was given to share and
// logs it; no share sheet opens.
using System.Collections.Generic;
using UnityEngine;

public static class SocialConnector
{
	public struct Shared { public string text, url, textureUrl; }
	/// <summary>Everything handed to the share sheet, oldest first.</summary>
	public static readonly List<Shared> shared = new List<Shared>();

	public static void Share(string text) { Share(text, null, null); }
	public static void Share(string text, string url) { Share(text, url, null); }
	public static void Share(string text, string url, string textureUrl)
	{
		shared.Add(new Shared { text = text, url = url, textureUrl = textureUrl });
		Debug.Log("SocialConnector.Share: text=" + text + " url=" + url + " image=" + textureUrl);
	}
}
