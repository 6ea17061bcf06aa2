using UnityEngine;

/// <summary>
/// Persistent object that Loader makes once: it points the asset-bundle loader at the bundles that ship
/// under StreamingAssets.
/// </summary>
public class BaseLoader : MonoBehaviour
{
	public string bundleFolder = "AssetBundles";

	void Awake()
	{
		AssetBundleManager.BaseDownloadingURL = "file://" + System.IO.Path.Combine(Application.streamingAssetsPath, bundleFolder) + "/";
	}
}
