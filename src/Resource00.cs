/*
 * Loads one JSON resource file from Resources into a tree of dictionaries the first time the
 * shared instance is used, then answers lookups by resource type and key. Every later lookup reads
 * that same root dictionary. AddJson merges another file's entries into it, type by type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class Resource00 {
	
	private static Resource00 mInstance;
	public static Resource00 sharedInstance{
		get {
			if(mInstance == null) {
				CreateInstance();
			}
			return mInstance;
		}
	}
	public static Resource00 CreateInstance() {
		if(mInstance == null) {
			mInstance = new Resource00();
			mInstance.InitializeInstance();
		}
		return mInstance;
	}
	public void InitializeInstance() {
		Load();
	}
	
	private IDictionary<string,object> mRootJson;
	public IDictionary<string,object> RootJson {
		get { return mRootJson;}
	}
	
	
	void Load()
	{
		TextAsset txt = Resources.Load("JSON/Resource00-res") as TextAsset;
		// The result is cast with as, so if the file's top level is not a JSON object the root
		// stays null.
		mRootJson = Json.Deserialize(txt.text) as IDictionary<string,object>;
	}
	//指定したJsonデータをマージする
	private void AddJson(TextAsset addTxt)
	{
		IDictionary<string,object> xJson = Json.Deserialize(addTxt.text) as IDictionary<string,object>;
		foreach(string resourceType in xJson.Keys){
			IDictionary<string,object> oldResources = resources(resourceType);
			IDictionary<string,object> newResources = xJson[resourceType] as IDictionary<string,object>;
			foreach(string xKey in newResources.Keys){
				IDictionary<string,object> xResourceData = newResources[xKey] as IDictionary<string,object>;
				// A matching key is replaced by the new entry as a whole; its fields are not
				// merged one by one.
				if (oldResources.ContainsKey(xKey)) {
					oldResources[xKey] = xResourceData;
				} else {
					oldResources.Add(xKey, xResourceData);
				}
			}
		}
	}
	
	public IDictionary<string,object> resources(string key)
	{
		// If the value under this type key is not a JSON object, the result is null.
		return mRootJson[key] as IDictionary<string,object>;
	}

	public IList lists(string key)
	{
		return mRootJson[key] as IList;
	}

	/*
	 * データを取得する
	 * 引数はリソースファイルのキー値
	*/
	public IDictionary<string,object> getResourceDictionary(string resourceType, string key)
	{
		IDictionary<string,object> resourceData = resources(resourceType);
		// Only a non-object type value is caught here; the inner key is still read with the
		// indexer.
		if (resourceData == null) return null;
		return resourceData[key] as IDictionary<string,object>;
	}

}
