/*
 * Loads one asset from an asset bundle fetched with WWW from AssetBundleManager's base URL, as a
 * coroutine. Its output goes into a ResultLoadAsset holder, since a coroutine cannot return a
 * value. The bundle is then unloaded with false, keeping loaded objects alive.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class ResultLoadAsset<T> where T : Object
{
    public T asset;
}

public class LoadAssetFromAssetBundle : MonoBehaviour
{
    private static string GetAssetBundleURL(string assetBundleName)
    {
        return AssetBundleManager.BaseDownloadingURL + assetBundleName.ToLower() + ".unity3d";
    }

    private static string GetAssetBundleLocalPath(string assetBundleURL)
    {
        Uri uri = new Uri(assetBundleURL);
        return uri.LocalPath + Uri.UnescapeDataString(uri.Fragment);
    }

    public IEnumerator LoadAsset<T>(ResultLoadAsset<T> result, string assetName, string assetBundleName) where T : Object
    {
        // Cleared first so every early exit below leaves asset null.
        if (result != null) {
            result.asset = null;
        }

        // ロードフォルダーからゲット
        string assetBundleURL = GetAssetBundleURL(assetBundleName.ToLower());
        Debug.Log("Load from folder: " + assetBundleURL);
        using (WWW www = new WWW(assetBundleURL)) {
            yield return www;
            if (www.error != null) {
                Debug.Log(www.error);
                yield break;
            }
            // アセットバンドルをゲット
            AssetBundle assetBundle = www.assetBundle;
            if (assetBundle == null) {
                yield break;
            }
            // Without a holder the bundle's assets are only loaded, then the bundle is unloaded.
            if (result == null) {
                // ロードのみ
                assetBundle.LoadAllAssets();
                assetBundle.Unload(false);
                yield break;
            }
            
            Debug.Log(assetBundle + ", " + assetName);
            string name = assetName;
            // The bundle is searched by bare name: Models/Char/Body.prefab becomes Body once the
            // folders and then the extension are dropped.
            if (name.Contains("/")) {
                int i = name.LastIndexOf("/");
                name = name.Substring(i + 1, name.Length - i - 1);
            }
            if (name.Contains("."))
            {
                name = name.Substring(0, name.LastIndexOf("."));
            }
            result.asset = assetBundle.LoadAsset(name, typeof(T)) as T;

            assetBundle.Unload(false);
        }
    }
}
