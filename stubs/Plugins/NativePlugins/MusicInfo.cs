// Stand-ins for the game's native Android plug-ins, reached through AndroidJavaClass: com.example.MusicInfo
// (the device's music library: every MP3 under the Music folder, its title and artist from the file's ID3
// tag, a picture that sits in its folder as album art, playlists from .m3u files), com.example.ExternalStorage
// (the mounted card, GAME_EXTERNAL_STORAGE, empty for none) and com.example.UnityDebug (used memory).
// They read the folders; nothing is canned.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.DeviceStandIns;

namespace NativePlugins
{
	[AndroidJavaStandIn("com.example.MusicInfo")]
	public static class MusicInfo
	{
		static readonly string[] PictureExtensions = { ".jpg", ".jpeg", ".png" };
		public static bool initialized;

		public static void Initialize(object activity) { initialized = true; }

		static List<string> Songs()
		{
			string root = AndroidEnvironment.MusicFolder;
			if (!Directory.Exists(root)) return new List<string>();
			return Directory.GetFiles(root, "*", SearchOption.AllDirectories)
				.Where(f => Path.GetExtension(f).Equals(".mp3", StringComparison.OrdinalIgnoreCase))
				.OrderBy(f => f, StringComparer.Ordinal).ToList();
		}
		static List<string> AlbumFolders(List<string> songs)
		{
			return songs.Select(Path.GetDirectoryName).Distinct().Where(d => Picture(d) != null).ToList();
		}
		static string Picture(string folder)
		{
			return Directory.GetFiles(folder).Where(f => PictureExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
				.OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
		}

		static Dictionary<string, object> Entry(string file, List<string> songs, List<string> albums)
		{
			string title, artist;
			ReadTag(file, out title, out artist);
			var e = new Dictionary<string, object>
			{
				{ "id", (long)songs.IndexOf(file) },
				{ "title", string.IsNullOrEmpty(title) ? Path.GetFileNameWithoutExtension(file) : title },
				{ "artist", artist ?? "" },
				{ "path", file }
			};
			int album = albums.IndexOf(Path.GetDirectoryName(file));
			if (album >= 0) e["album_id"] = (long)album;
			return e;
		}

		public static string GetMusicDataJSON(object activity)
		{
			var songs = Songs(); var albums = AlbumFolders(songs);
			return MiniJSON.Json.Serialize(new Dictionary<string, object> { { "MusicInfo", songs.Select(s => (object)Entry(s, songs, albums)).ToList() } });
		}

		static List<string> PlayListFiles()
		{
			string root = AndroidEnvironment.MusicFolder;
			if (!Directory.Exists(root)) return new List<string>();
			return Directory.GetFiles(root, "*.m3u", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal).ToList();
		}
		public static string GetPlayLists(object activity)
		{
			var lists = PlayListFiles();
			return MiniJSON.Json.Serialize(new Dictionary<string, object>
			{
				{ "PlayLists", lists.Select((f, i) => (object)new Dictionary<string, object> { { "id", (long)i }, { "name", Path.GetFileNameWithoutExtension(f) } }).ToList() }
			});
		}
		public static string GetPlayListsMembers(object activity, long playlistId)
		{
			var lists = PlayListFiles();
			var songs = Songs(); var albums = AlbumFolders(songs);
			var members = new List<object>();
			if (playlistId >= 0 && playlistId < lists.Count)
			{
				string dir = Path.GetDirectoryName(lists[(int)playlistId]);
				foreach (var line in File.ReadAllLines(lists[(int)playlistId]))
				{
					string l = line.Trim();
					if (l.Length == 0 || l.StartsWith("#")) continue;
					string path = Path.GetFullPath(Path.IsPathRooted(l) ? l : Path.Combine(dir, l));
					string song = songs.FirstOrDefault(s => Path.GetFullPath(s) == path);
					if (song != null) members.Add(Entry(song, songs, albums));
				}
			}
			return MiniJSON.Json.Serialize(new Dictionary<string, object> { { "PlayListsMembers", members } });
		}

		public static bool isAlbumArtExist(object activity, long albumId)
		{
			var albums = AlbumFolders(Songs());
			return albumId >= 0 && albumId < albums.Count;
		}
		public static byte[] GetAlbumArt(object activity, long albumId)
		{
			var albums = AlbumFolders(Songs());
			return albumId >= 0 && albumId < albums.Count ? File.ReadAllBytes(Picture(albums[(int)albumId])) : null;
		}

		/// <summary>Title and artist from an ID3v2 tag (TIT2, TPE1), else ID3v1; null where there is none.</summary>
		static void ReadTag(string file, out string title, out string artist)
		{
			title = artist = null;
			byte[] d;
			try { d = File.ReadAllBytes(file); } catch (IOException) { return; }
			if (d.Length > 10 && d[0] == 'I' && d[1] == 'D' && d[2] == '3')
			{
				int version = d[3];
				int size = (d[6] << 21) | (d[7] << 14) | (d[8] << 7) | d[9];
				int pos = 10, end = Math.Min(d.Length, 10 + size);
				while (pos + 10 <= end)
				{
					string id = Encoding.ASCII.GetString(d, pos, 4);
					if (id[0] == '\0') break;
					int len = version >= 4 ? (d[pos + 4] << 21) | (d[pos + 5] << 14) | (d[pos + 6] << 7) | d[pos + 7]
						: (d[pos + 4] << 24) | (d[pos + 5] << 16) | (d[pos + 6] << 8) | d[pos + 7];
					if (len <= 0 || pos + 10 + len > end) break;
					if (id == "TIT2") title = Text(d, pos + 10, len);
					else if (id == "TPE1") artist = Text(d, pos + 10, len);
					pos += 10 + len;
				}
			}
			else if (d.Length > 128 && d[d.Length - 128] == 'T' && d[d.Length - 127] == 'A' && d[d.Length - 126] == 'G')
			{
				title = Encoding.ASCII.GetString(d, d.Length - 125, 30).TrimEnd('\0', ' ');
				artist = Encoding.ASCII.GetString(d, d.Length - 95, 30).TrimEnd('\0', ' ');
			}
		}
		static string Text(byte[] d, int start, int len)
		{
			byte enc = d[start];
			var body = new byte[len - 1];
			Array.Copy(d, start + 1, body, 0, len - 1);
			string s;
			switch (enc)
			{
				case 1: s = (body.Length >= 2 && body[0] == 0xFE ? Encoding.BigEndianUnicode : Encoding.Unicode).GetString(body).TrimStart('\uFEFF', '\uFFFE'); break;
				case 2: s = Encoding.BigEndianUnicode.GetString(body); break;
				case 3: s = Encoding.UTF8.GetString(body); break;
				default: s = Encoding.GetEncoding("ISO-8859-1").GetString(body); break;
			}
			return s.TrimEnd('\0');
		}
	}

	[AndroidJavaStandIn("com.example.ExternalStorage")]
	public static class ExternalStorage
	{
		/// <summary>The mounted card's folder (GAME_EXTERNAL_STORAGE), "" when none is mounted.</summary>
		public static JavaFile GetMountedPath()
		{
			return new JavaFile(Environment.GetEnvironmentVariable("GAME_EXTERNAL_STORAGE") ?? "");
		}
	}

	[AndroidJavaStandIn("com.example.UnityDebug")]
	public static class UnityDebug
	{
		public static long getUsedMemorySize() { return Environment.WorkingSet; }
	}
}
