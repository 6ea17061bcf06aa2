/*
 * Keeps one lazily created instance that caches the device music lists, the playlists and the
 * selected track with its album art, all read through AndroidExternalStorage. The first
 * sharedInstance access initializes storage, selects a placeholder track, and fills the playlist
 * cache and both music caches. GetMusicInfoIndex stores a position in mIndex, and GetMusicInfoNext
 * and GetMusicInfoPrev then move that position with wraparound. For any type other than BASIC or
 * QUERY these methods read mPlayListsMembers, so CreatePlayListMembers must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class MusicDataManager
{
	static private MusicDataManager mInstance = null;

	private ArrayList mMusicArray;
	private ArrayList mMusicArrayQuery;
	private ArrayList mPlayListsArray;
	private ArrayList mPlayListsMembers;
	private IDictionary<string, object> mSelectedMusicData;
	private Texture2D mAlbumArt;
	/// <summary>
	/// Position shared by every list type, so a change of type keeps the old index even when the
	/// new list is shorter.
	/// </summary>
	private int mIndex;

	static MusicDataManager(){}
	public MusicDataManager(){}

	static public MusicDataManager sharedInstance
	{ 
		get 
		{ 
			if (mInstance == null) 
			{
				mInstance = new MusicDataManager();
				mInstance.InitializeInstance();
			}

			return mInstance; 
		} 
	}

	public void InitializeInstance()
	{
		AndroidExternalStorage.Initialize();

		Debug.Log("MusicDataManager CreateInstance");
		IDictionary<string, object> mainMusic = new Dictionary<string, object>();
		mainMusic.Add("title", "Velvidor");
		mainMusic.Add("artist", string.Empty);

		// The placeholder has no album_id, so SetMusicInfo only clears any existing texture and
		// returns early.
		SetMusicInfo(mainMusic);
		GetPlayListsArray();
		GetMusicArray (UIManager.MusicType.BASIC);
		GetMusicArray (UIManager.MusicType.QUERY);
	}

	public Texture2D AlbumArt { 
		get {
			return mAlbumArt;
		}
	}

	public ArrayList GetMusicArray( UIManager.MusicType type )
	{
		switch (type) 
		{
		case UIManager.MusicType.BASIC:
			{
				if( mMusicArray == null )
				{
					Debug.Log("Create MusicPath");
					mMusicArray = AndroidExternalStorage.GetMusicPathArray ();
				}

				return mMusicArray;
			}

		case UIManager.MusicType.QUERY:
			{
				if( mMusicArrayQuery == null )
				{
					Debug.Log("Create MusicPathNative");
					mMusicArrayQuery = AndroidExternalStorage.GetMusicPathArrayNative ();
				}

				return mMusicArrayQuery;
			}

		case UIManager.MusicType.PLAYLISTS:
			{
				return GetPlayListsArray ();
			}
		}

		// Reached only for a type outside the three handled cases.
		return null;
	}

	public ArrayList CreatePlayListMembers( long playlist_id )
	{
		// Replaces the member list on each call, and the index, next and previous lookups for
		// playlists read this list.
		mPlayListsMembers = AndroidExternalStorage.GetPlayListsMembersArray( playlist_id );

		return mPlayListsMembers;
	}

	public ArrayList GetPlayListsArray()
	{
		if( mPlayListsArray == null )
		{
			mPlayListsArray = AndroidExternalStorage.GetPlayListsArray ();
		}

		return mPlayListsArray;
	}

	public IDictionary<string, object> GetMusicInfoIndex( UIManager.MusicType type, int index )
	{
		mIndex = index;
		if( type == UIManager.MusicType.BASIC || type == UIManager.MusicType.QUERY )
		{
			return GetMusicArray(type)[index] as IDictionary<string, object>;	
		}
		else
		{
			return mPlayListsMembers[index] as IDictionary<string, object>;
		}
	}

	public IDictionary<string, object> GetMusicInfoNext( UIManager.MusicType type )
	{
		ArrayList musicList;
		if( type == UIManager.MusicType.BASIC || type == UIManager.MusicType.QUERY )
		{
			musicList = GetMusicArray(type);
		}
		else
		{
			musicList = mPlayListsMembers;
		}

		// With 3 tracks and mIndex 2, the increment gives 3, which wraps to 0.
		if( ++mIndex >= musicList.Count )
		{
			mIndex = 0;
		}

		return musicList[ mIndex ] as IDictionary<string, object>;
	}

	public IDictionary<string, object> GetMusicInfoPrev( UIManager.MusicType type )
	{
		ArrayList musicList;
		if( type == UIManager.MusicType.BASIC || type == UIManager.MusicType.QUERY )
		{
			musicList = GetMusicArray(type);
		}
		else
		{
			musicList = mPlayListsMembers;
		}
		
		// With 3 tracks and mIndex 0, the position wraps to the last track, index 2.
		if( mIndex > 0 )
		{
			--mIndex;
		}
		else
		{
			mIndex = musicList.Count - 1;
		}
		
		return musicList[ mIndex ] as IDictionary<string, object>;
	}

	public void SetMusicInfo( IDictionary<string, object> dict)
	{
		mSelectedMusicData = dict;

		// The old texture is destroyed on every selection, even when the new track has no album
		// art.
		if (mAlbumArt != null) {
			Debug.Log("SetMusicInfo clearTex");
			Object.Destroy (mAlbumArt);
			mAlbumArt = null;
		}

		long id = -1;
		if (mSelectedMusicData.ContainsKey ("album_id")) {
			// The cast unboxes, so album_id must be stored as a boxed long. Any other numeric type
			// throws.
			id = (long)mSelectedMusicData ["album_id"];
		} else {
			return;
		}

		if (id != -1) {
			byte[] fileData = AndroidExternalStorage.GetAlbumArt (id);
			if (fileData != null) {
				// LoadImage resizes the texture to the decoded image, so 256x256 is only its
				// starting size.
				mAlbumArt = new Texture2D (256, 256, TextureFormat.RGBA32, false);
				mAlbumArt.LoadImage (fileData);
			}
		}
	}

	public string GetSelectedMusicTitle()
	{
		// Only true before any selection, because initialization always sets the placeholder
		// track.
		if (mSelectedMusicData == null) {
			return string.Empty;
		}
		return (string)JsonUtility.GetProperty (mSelectedMusicData, "title");
	}

	public string GetSelectedMusicArtist()
	{
		if (mSelectedMusicData == null) {
			return string.Empty;
		}
		return (string)JsonUtility.GetProperty (mSelectedMusicData, "artist");
	}
}
