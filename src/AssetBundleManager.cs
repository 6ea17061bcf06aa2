// Replacement for the missing part of Unity's asset-bundle manager sample (AssetBundleManager and
// AssetBundleLoadAssetOperationFull), whose other parts are AssetBundleLoadOperation.cs and
// LoadedAssetBundle.cs. It sits in src/ because it builds on those two files.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Loads asset bundles from BaseDownloadingURL and keeps them, counted, by name.</summary>
public static class AssetBundleManager
{
	private static readonly Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
	private static readonly Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();

	public static string BaseDownloadingURL { get; set; }
	public static AssetBundleManifest AssetBundleManifestObject { get; set; }

	/// <summary>Loads the bundle (or counts one more user of it when it is loaded already).</summary>
	public static void LoadAssetBundle(string assetBundleName)
	{
		LoadedAssetBundle loaded;
		if (m_LoadedAssetBundles.TryGetValue(assetBundleName, out loaded)) {
			loaded.m_ReferencedCount++;
			return;
		}
		m_DownloadingErrors.Remove(assetBundleName);
		WWW www = new WWW(BaseDownloadingURL + assetBundleName);
		AssetBundle bundle = www.error == null ? www.assetBundle : null;
		if (bundle == null) {
			m_DownloadingErrors[assetBundleName] = www.error ?? (assetBundleName + " is not a valid asset bundle.");
			return;
		}
		m_LoadedAssetBundles[assetBundleName] = new LoadedAssetBundle(bundle);
	}

	/// <summary>The loaded bundle, or null with the download's error.</summary>
	public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
	{
		if (m_DownloadingErrors.TryGetValue(assetBundleName, out error)) {
			return null;
		}
		LoadedAssetBundle bundle;
		m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
		return bundle;
	}

	/// <summary>One user fewer; the bundle is unloaded when none is left.</summary>
	public static void UnloadAssetBundle(string assetBundleName)
	{
		LoadedAssetBundle bundle;
		if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle)) {
			return;
		}
		if (--bundle.m_ReferencedCount == 0) {
			bundle.m_AssetBundle.Unload(false);
			m_LoadedAssetBundles.Remove(assetBundleName);
		}
	}

	public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, System.Type type)
	{
		LoadAssetBundle(assetBundleName);
		return Started(new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type));
	}

	public static AssetBundleLoadManifestOperation Initialize(string manifestAssetBundleName)
	{
		LoadAssetBundle(manifestAssetBundleName);
		return Started(new AssetBundleLoadManifestOperation(manifestAssetBundleName, "AssetBundleManifest", typeof(AssetBundleManifest)));
	}

	/// <summary>
	/// Runs the operation's Update, the step that the sample's manager runs each frame until it returns false. A
	/// bundle is loaded (or has failed) once LoadAssetBundle returns, so one step starts the request or meets the
	/// error, and the operation is done.
	/// </summary>
	static T Started<T>(T operation) where T : AssetBundleLoadOperation
	{
		operation.Update();
		return operation;
	}
}

/// <summary>Loads one asset from a bundle that AssetBundleManager loads.</summary>
public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation
{
	protected string m_AssetBundleName;
	protected string m_AssetName;
	protected string m_DownloadingError;
	protected System.Type m_Type;
	protected AssetBundleRequest m_Request = null;

	public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, System.Type type)
	{
		m_AssetBundleName = bundleName;
		m_AssetName = assetName;
		m_Type = type;
	}

	public override T GetAsset<T>()
	{
		if (m_Request != null && m_Request.isDone) {
			return m_Request.asset as T;
		}
		return null;
	}

	/// <summary>Starts the asset's request once its bundle is there; false when there is nothing more to do.</summary>
	public override bool Update()
	{
		if (m_Request != null) {
			return false;
		}
		LoadedAssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
		if (bundle != null) {
			m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
			return false;
		}
		return m_DownloadingError == null;
	}

	public override bool IsDone()
	{
		if (m_Request == null && m_DownloadingError != null) {
			Debug.LogError(m_DownloadingError);
			return true;
		}
		return m_Request != null && m_Request.isDone;
	}
}
