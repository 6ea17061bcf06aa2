// Stand-in for the Unity engine (UnityEngine): WWW, WWWForm and asset bundles. File paths and file:// URLs
// are read from disk; http(s) goes through HttpClient (the game's server is on loopback); an asset bundle
// is a JSON file holding named prefabs and assets in the same plain form as Assets/Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		byte[] m_Bytes = new byte[0];
		AssetBundle m_Bundle;
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
		public override bool keepWaiting { get { return !isDone; } }

		/// <summary>
		/// The constructors fetch synchronously and return with isDone already true, so the request
		/// is finished before anything yields on it; Unity's WWW downloads in the background over
		/// later frames.
		/// </summary>
		public WWW(string url) { Fetch(url, null, null); }
		public WWW(string url, WWWForm form) { Fetch(url, form.data, form.headers); }
		public WWW(string url, byte[] postData) { Fetch(url, postData, null); }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) { Fetch(url, postData, headers); }
		/// <summary>
		/// The version and crc are ignored and nothing is cached, so each call fetches again; Unity
		/// keeps a versioned cache and checks the CRC.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

		/// <summary>Fetches at once, so a run takes the same frames every time.</summary>
		void Fetch(string address, byte[] post, Dictionary<string, string> headers)
		{
			url = address;
			try
			{
				if (address.StartsWith("http://") || address.StartsWith("https://"))
				{
					var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, address);
					if (post != null)
					{
						req.Content = new ByteArrayContent(post);
						string type;
						req.Content.Headers.TryAddWithoutValidation("Content-Type", headers != null && headers.TryGetValue("Content-Type", out type) ? type : "application/x-www-form-urlencoded");
					}
					if (headers != null) foreach (var h in headers) if (h.Key != "Content-Type") req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					var resp = s_Http.SendAsync(req).GetAwaiter().GetResult();
					m_Bytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					foreach (var h in resp.Headers.Concat(resp.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					responseHeaders["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
				else
				{
					string path = address.StartsWith("file://") ? Uri.UnescapeDataString(address.Substring(7)) : address;
					m_Bytes = File.ReadAllBytes(path);
				}
			}
			catch (Exception e)
			{
				error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + address : e.Message;
				m_Bytes = new byte[0];
			}
			isDone = true;
		}

		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(m_Bytes); return t; } }
		public AudioClip audioClip { get { return GetAudioClip(false); } }
		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }
		public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
		{
			string name = Path.GetFileNameWithoutExtension(url.Split('?')[0]);
			var clip = AudioClip.Decode(m_Bytes, audioType == AudioType.WAV ? ".wav" : Path.GetExtension(url).ToLowerInvariant(), Uri.UnescapeDataString(name));
			if (stream) clip.loadType = AudioClipLoadType.Streaming;
			return clip;
		}
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && error == null)
				{
					try { m_Bundle = AssetBundle.FromBytes(m_Bytes, Path.GetFileNameWithoutExtension(url)); }
					catch (Exception e) { Debug.LogError("The AssetBundle '" + url + "' can't be loaded: " + e.Message); }
				}
				return m_Bundle;
			}
		}
		/// <summary>
		/// Dispose does nothing in this stub, whereas Unity's Dispose aborts a download still
		/// running and frees its data.
		/// </summary>
		public void Dispose() { }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundleManifest : Object
	{
		public string[] bundles = new string[0];
	}

	/// <summary>A bundle: {"assets": {"name.prefab": {prefab}, "Motions/x.overrideController": {"type": ..., "fields": ...}}}.</summary>
	public class AssetBundle : Object
	{
		readonly Dictionary<string, string> m_Assets = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly List<AssetBundle> s_Open = new List<AssetBundle>();

		/// <summary>
		/// A bundle is read as UTF-8 JSON with a top-level assets object, and a file without that
		/// property throws; Unity reads its own binary bundle format instead.
		/// </summary>
		internal static AssetBundle FromBytes(byte[] data, string name)
		{
			if (s_Open.Any(b => b && b.name == name)) throw new InvalidOperationException("another AssetBundle with the same files is already loaded");
			var b = new AssetBundle { name = name };
			using (var doc = JsonDocument.Parse(data))
				foreach (var p in doc.RootElement.GetProperty("assets").EnumerateObject()) b.m_Assets[p.Name] = p.Value.GetRawText();
			s_Open.Add(b);
			return b;
		}

		string Key(string name)
		{
			if (m_Assets.ContainsKey(name)) return name;
			return m_Assets.Keys.FirstOrDefault(k => Path.GetFileName(k).Equals(name, StringComparison.OrdinalIgnoreCase)
				|| Path.GetFileNameWithoutExtension(k).Equals(name, StringComparison.OrdinalIgnoreCase));
		}
		public bool Contains(string name) { return Key(name) != null; }
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		public Object LoadAsset(string name, Type type)
		{
			if (m_Destroyed) { Debug.LogError("The AssetBundle has been unloaded."); return null; }
			string key = Key(name);
			if (key == null) return null;
			Object o;
			if (!m_Loaded.TryGetValue(key, out o) || !o)
				m_Loaded[key] = o = AssetFile.Load(Encoding.UTF8.GetBytes(m_Assets[key]), Path.GetFileNameWithoutExtension(key), Path.GetExtension(key) == ".prefab" ? ".prefab" : ".asset", typeof(Object));
			if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return type.IsInstanceOfType(o) ? o : null;
		}
		public Object Load(string name) { return LoadAsset(name); }
		public Object Load(string name, Type type) { return LoadAsset(name, type); }
		/// <summary>
		/// The asset is loaded at once and the request comes back already done, unlike Unity, which
		/// loads it over later frames.
		/// </summary>
		public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { asset = LoadAsset(name, type), isDone = true }; }
		public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }
		public Object[] LoadAllAssets() { return m_Assets.Keys.Select(k => LoadAsset(k)).ToArray(); }
		/// <summary>Closes the bundle; with true the assets loaded from it are destroyed too.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (var o in m_Loaded.Values) if (o) Engine.DestroyNow(o);
			s_Open.Remove(this);
			m_Destroyed = true;
		}
	}
}
