/*
 * Wraps Android Java calls made through Unity's JNI bridge to find music folders and to query a
 * Java MusicInfo helper for tracks, playlists and album art. Track lists come from one of two
 * paths: GetMusicPathArray scans Music folders on disk for .mp3 files, and GetMusicPathArrayNative
 * parses JSON returned by the helper. Both lists begin with the built-in "Ayumingo" entry. Each
 * Java class and object is wrapped in using, so its JNI reference is released when the block ends,
 * including on early return.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class AndroidExternalStorage {
	public static void Initialize()
	{
		// Hands the current Unity activity to the helper's static Initialize. Nothing comes back
		// to C#.
		using (AndroidJavaClass MusicInfo = new AndroidJavaClass("com.example.MusicInfo"))
		{
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				MusicInfo.CallStatic("Initialize",jo);
			}
		}
	}
	
	public static string GetRootDir()
	{
		string retval = null;
		using (AndroidJavaClass Environment = new AndroidJavaClass("android.os.Environment"))
		{
			using (AndroidJavaObject file = Environment.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
			{
				retval = file.Call<string>("toString");
			}
		}
		
		return retval;
	}
	
	public static string GetMusicDir()
	{
		string retval = null;
		using (AndroidJavaClass Environment = new AndroidJavaClass("android.os.Environment"))
		{
			// DIRECTORY_MUSIC is read from Environment and passed to
			// getExternalStoragePublicDirectory. The File it returns gives its path through
			// toString.
			using (AndroidJavaObject file = Environment.CallStatic<AndroidJavaObject>("getExternalStoragePublicDirectory",Environment.GetStatic<string>("DIRECTORY_MUSIC")))
			{
				retval = file.Call<string>("toString");
				Debug.Log ("MusicDir:" + retval);
			}
		}

		return retval;
	}
	
	public static string GetExternalMusicDir()
	{
		string retval = null;
		using (AndroidJavaClass ExternalStorage = new AndroidJavaClass("com.example.ExternalStorage"))
		{	
			using (AndroidJavaObject file = ExternalStorage.CallStatic<AndroidJavaObject>("GetMountedPath"))
			{
				retval = file.Call<string>("toString");
				// An empty mounted path means there is no usable external path, so null is
				// returned and GetMusicPathArray skips it. Otherwise "/storage/ext" becomes
				// "/storage/ext/Music".
				if (retval == string.Empty) return null;
				retval += "/Music";
			}
		}
		
		return retval;
	}

	/// <summary>
	/// Walks subfolders first, so files in nested folders are added before files in musicDir
	/// itself. A folder that does not exist adds nothing.
	/// </summary>
	public static void AddMusicToArrayList(string musicDir ,ArrayList alist)
	{
		Debug.Log ("Add Music: " + musicDir);
		if (!Directory.Exists(musicDir)) return;
		foreach (string dir in Directory.GetDirectories(musicDir))
		{
			AddMusicToArrayList (dir,alist);
		}

		foreach (string file in Directory.GetFiles(musicDir))
		{
		
			string ext = Path.GetExtension(file);
			// The extension is lowercased, so ".MP3" also matches. The title is the file name with
			// its extension, such as "song.mp3", and the artist is left empty because no tags are
			// read.
			if (ext.ToLower() == ".mp3")
			{
				IDictionary<string,object> dict = new Dictionary<string,object>();
				dict.Add ("title" ,Path.GetFileName(file));
				dict.Add ("path" , file);
				dict.Add ("artist" , string.Empty);
				alist.Add(dict);
			}
		}
	}

	public static ArrayList GetMusicPathArray()
	{
		ArrayList alist = new ArrayList();
		// Index 0 is always the Ayumingo entry with an empty path. Every scanned entry after it
		// carries a full file path.
		alist.Add (CreateDictAyumingo ());

		// The public Music folder is scanned before the external one. Entries are appended without
		// checking for duplicates.
		string musicdir = GetMusicDir ();
		if (musicdir != null)
		{
			AddMusicToArrayList(musicdir,alist);
		}

		string externalMusicDir = GetExternalMusicDir ();
		if (externalMusicDir != null)
		{
			AddMusicToArrayList(externalMusicDir,alist);
		}
		return alist;
	}
	
	public static string GetMusicJson()
	{
		string retval = null;
		using (AndroidJavaClass MusicInfo = new AndroidJavaClass("com.example.MusicInfo"))
		{	
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// A null return leaves GetMusicPathArrayNative with only the Ayumingo entry.
				retval = MusicInfo.CallStatic<string>("GetMusicDataJSON",jo);
			}
		}
		
		return retval;
	}
	
	public static ArrayList GetMusicPathArrayNative()
	{
		ArrayList alist = new ArrayList();
		alist.Add (CreateDictAyumingo ());
		
		string json = GetMusicJson ();
		
		if (json != null) {
			// MiniJSON turns JSON objects into dictionaries and arrays into lists. A top-level
			// object with a "MusicInfo" array is expected, and each element is added unchanged, so
			// the keys come from the Java side. An element that is not an object becomes null
			// through as.
			IDictionary<string,object> JData = MiniJSON.Json.Deserialize(json) as IDictionary<string,object>;
			IList JMusicInfo = JData["MusicInfo"] as IList;
			
			for(int i = 0 ; i < JMusicInfo.Count ; i++)
			{
				IDictionary<string,object> jinfo = JMusicInfo[i] as IDictionary<string,object>;
				alist.Add (jinfo);
			}
		}
		return alist;
	}

	public static IDictionary<string,object> CreateDictAyumingo()
	{
		// A new dictionary is built on each call, so callers can change it freely.
		IDictionary<string,object> dict = new Dictionary<string,object>();
		dict.Add ("title" ,"Ayumingo");
		dict.Add ("path" , string.Empty);
		dict.Add ("artist" , string.Empty);

		return dict;
	}

	public static string GetPlayListsJson()
	{
		string retval = null;
		using (AndroidJavaClass MusicInfo = new AndroidJavaClass("com.example.MusicInfo"))
		{	
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				retval = MusicInfo.CallStatic<string>("GetPlayLists",jo);
			}
		}
		
		if (retval != null) {
			Debug.Log ("GetPlayListsJson:" + retval);
		}

		return retval;
	}

	public static ArrayList GetPlayListsArray()
	{
		// Unlike the track lists, the playlist list has no Ayumingo entry and stays empty when the
		// JSON is null.
		ArrayList alist = new ArrayList();
		
		string json = GetPlayListsJson ();
		
		if (json != null) {
			IDictionary<string,object> JData = MiniJSON.Json.Deserialize(json) as IDictionary<string,object>;
			Debug.Log ("PlayListJson =  " + json);
			// The top-level object is expected to hold a "PlayLists" array. Its elements are
			// copied as they are.
			IList JPlayLists = JData["PlayLists"] as IList;
			
			for(int i = 0 ; i < JPlayLists.Count ; i++)
			{
				IDictionary<string,object> jinfo = JPlayLists[i] as IDictionary<string,object>;
				alist.Add (jinfo);
			}
		}
		return alist;
	}

	public static string GetPlayListsMembersJson(long playlists_id)
	{
		string retval = null;
		using (AndroidJavaClass MusicInfo = new AndroidJavaClass("com.example.MusicInfo"))
		{	
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// The playlist ID goes to Java as a long.
				retval = MusicInfo.CallStatic<string>("GetPlayListsMembers",jo , playlists_id);
			}
		}
		
		if (retval != null) {
			Debug.Log ("GetPlayListsMembersJson:" + retval);
		}
		
		return retval;
	}

	public static ArrayList GetPlayListsMembersArray(long playlist_id)
	{
		ArrayList alist = new ArrayList();
		
		string json = GetPlayListsMembersJson (playlist_id);
		
		if (json != null) {
			IDictionary<string,object> JData = MiniJSON.Json.Deserialize(json) as IDictionary<string,object>;
			Debug.Log ("PlayListsMemmbersJson =  " + json);
			// The member list is read from the "PlayListsMembers" array.
			IList JPlayListsMembers = JData["PlayListsMembers"] as IList;
			
			for(int i = 0 ; i < JPlayListsMembers.Count ; i++)
			{
				IDictionary<string,object> jinfo = JPlayListsMembers[i] as IDictionary<string,object>;
				alist.Add (jinfo);
			}
		}
		return alist;
	}

	public static byte[] GetAlbumArt(long album_id)
	{
		using (AndroidJavaClass MusicInfo = new AndroidJavaClass("com.example.MusicInfo"))
		{	
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					// Existence is checked first, so a missing album returns null without a second
					// call. Otherwise the Java byte array is returned as a C# byte[].
					bool isexist = MusicInfo.CallStatic<bool>("isAlbumArtExist",jo , album_id);
					
					if(!isexist)
					{
						return null;
					}

					return MusicInfo.CallStatic<byte[]>("GetAlbumArt",jo , album_id);
				}
			}
		}
	}
}
