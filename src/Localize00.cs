/*
 * Lazily builds one shared instance that parses the Resources text asset JSON/Localize00-Loc with
 * MiniJSON and answers lookups into the nested result; text lives at
 * RootJson["Main"][key][language].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// ローカライズ文字列をJSONから読み込み、辞書として管理する。
/// </summary>
public class Localize00
{
	private static Localize00 mInstance = null;

	private IDictionary<string, object> mRootJson = null;

	public static Localize00 sharedInstance
	{
		get {
			// First access builds and loads the instance, so the JSON is parsed once and later
			// calls reuse the same dictionary.
			if (mInstance == null) {
				CreateInstance();
			}
			return mInstance;
		}
	}
	
	public static Localize00 CreateInstance()
	{
		if (mInstance == null) {
			mInstance = new Localize00();
			mInstance.InitializeInstance();
		}
		return mInstance;
	}
	
	public void InitializeInstance()
	{
		// ロード
		Load();
	}

	/// <summary>
	/// このアセットのJSONデーターのルート
	/// </summary>
	/// <value>The root JSON.</value>
	public IDictionary<string, object> RootJson
	{
		get {
			return mRootJson;
		}
	}

	/// <summary>
	/// ローカライズ辞書をロード
	/// </summary>
	private void Load()
	{
		TextAsset text = Resources.Load("JSON/Localize00-Loc") as TextAsset;
		mRootJson = MiniJSON.Json.Deserialize(text.text) as IDictionary<string, object>;
	}

	//-------------------------------------------------------

	/// <summary>
	/// リソースのルートリソースを求める
	/// </summary>
	/// <returns>The resources.</returns>
	/// <param name="key">Key.</param>
	public IDictionary<string, object> resources(string key)
	{
		// The as cast gives null when the value under key is not an object; an absent key throws
		// from the dictionary indexer instead.
		return mRootJson[key] as IDictionary<string, object>;
	}
	/// <summary>
	/// リソースのルートリストを求める
	/// </summary>
	/// <returns>The lists.</returns>
	/// <param name="key">Key.</param>
	public IList lists(string key)
	{
		return mRootJson[key] as IList;
	}

    /// <summary>
    /// メインリソースの辞書
    /// </summary>
    /// <param name="resourceType">Resource type.</param>
    /// <param name="key">Key.</param>
    /// <returns>The resource dictionary.</returns>
    public IDictionary<string, object> getResourceDictionary(string resourceType, string key)
    {
        IDictionary<string, object> ret = resources(resourceType);
        if (ret == null) {
            return null;
        }

        // Returns null here only when resourceType is not an object; an absent key inside it
        // throws in the same way.
        return ret[key] as IDictionary<string, object>;
    }

    // ローカライズ文字列を求める
    public string getLocalizeTextMain(string key, string language)
    {
        IDictionary<string, object> map = getResourceDictionary("Main", key);
        if (map != null) {
            // Example: with key title and language en this reads the en property of Main.title;
            // null comes back when Main or Main.title is not an object.
            return (string)JsonUtility.GetProperty(map, language);
        }
        return null;
    }

    public static string GetLocalizeTextMain(string key, string language)
    {
        return sharedInstance.getLocalizeTextMain(key, language);
    }
}
