/*
 * Reads character, dance and stage settings from tables returned by
 * Resource00.sharedInstance.resources. Each table maps an entry key to a dictionary of named
 * properties. The private helpers fetch one property of one entry, and the public methods turn
 * those values into names, flags or enum values. The text getters use the column named by
 * GetLocalizeTextKey, so every localized lookup reads that one language column.
 */
using System.Collections.Generic;
using System.Linq;
using System;

public static class ResourceData
{
	///////////////////////////////////////
	// Character Common
	///////////////////////////////////////

	// Character Key

	public static string[] GetCharacterKeys()
	{
		var list = new List<string>(GetCharacterResourceData("Key"));
		// Remove drops only the first match, so a repeated "Random0000" key would stay in the
		// list.
		if (list.Contains("Random0000")) {
			list.Remove("Random0000");
		}
		return list.ToArray();
	}

	// Get From properties of character class.
	private static string GetFromCharacterResources(string characterKey, string subKey)
	{	
		var dictionaryResource = Resource00.sharedInstance.resources("Character Resource");
		// The entry and its property are fetched through indexers, and the property value is cast
		// to string; a non-string value fails that cast.
		return (string)((IDictionary<string, object>)dictionaryResource[characterKey])[subKey];
	}
	
	// Get From properties of dance class.
	private static string GetFromDanceResources(string danceKey, string subKey)
	{	
		var dictionaryResource = Resource00.sharedInstance.resources("Dance Resource");
		return (string)((IDictionary<string, object>)dictionaryResource[danceKey])[subKey];
	}
	
	// Get From properties of stage class.
	private static string GetFromStageResources(string stageKey, string subKey)
	{	
		var dictionaryResource = Resource00.sharedInstance.resources("Stage Resource");
		return (string)((IDictionary<string, object>)dictionaryResource[stageKey])[subKey];
	}
	
	// Get From integer properties of stage class.
	private static int GetIntFromStageResources(string stageKey, string subKey)
	{	
		var dictionaryResource = Resource00.sharedInstance.resources("Stage Resource");
		// Convert.ToInt32 accepts boxed numbers or numeric strings, and turns a null value into 0.
		return System.Convert.ToInt32(((IDictionary<string, object>)dictionaryResource[stageKey])[subKey]);
	}
	
	public static string[] GetCharacterResourceData (string arrayForKey)
	{
		var dictionaryResource = Resource00.sharedInstance.resources("Character Resource");
		// "Key" is treated as a special name: it yields the entry keys themselves, in the table's
		// enumeration order, instead of a property column.
		if (arrayForKey == "Key")
		{
			return dictionaryResource.Select(x => x.Key).ToArray();
		}
		else
		{
			// Every entry must hold this property as a string, because each one is read and cast
			// on its own.
			return dictionaryResource.Select(x => (string)((IDictionary<string, object>)x.Value)[arrayForKey]).ToArray();
		}
	}
	
	public static string[] GetStageResourceData (string arrayForKey)
	{
		var dictionaryResource = Resource00.sharedInstance.resources("Stage Resource");
		if (arrayForKey == "Key")
		{
			return dictionaryResource.Select(x => x.Key).ToArray();
		}
		else
		{
			return dictionaryResource.Select(x => (string)((IDictionary<string, object>)x.Value)[arrayForKey]).ToArray();
		}
	}
	
	// Character Dance Name
	public static string[] GetCharacterDanceNames()
	{
		var list = new List<string>(GetCharacterResourceData("Dance Name"));
		// Only the first "---" placeholder is removed; any further copies are kept.
		if (list.Contains("---")) {
			list.Remove("---");
		}
		return list.ToArray();
	}
	
	// Get Name of Character
	public static string GetCharacterName (string key)
	{	
		return GetFromCharacterResources(key, "Model Name");
	}
	
	public static string GetLocalizeTextKey()
	{	
		return "Text ja-jp";
	}
	
	// Character text
	public static string GetTextName (string key)
	{	
		return GetFromCharacterResources(key, GetLocalizeTextKey());
	}
	
	// Character Sub Name
	public static string[] GetCharacterSubNames(string key)
	{
		var value = GetFromCharacterResources(key, "Sub Model Name");
		var characterSubNames = new string[0];
		
		// A null value or "---" means no sub names, giving an empty array.
		if (value != null && value != "---") {
			// Empty pieces are dropped but spaces are kept, so "a,,b" gives ["a","b"] and "a, b"
			// gives ["a"," b"].
			characterSubNames = value.Split(new []{','}, StringSplitOptions.RemoveEmptyEntries);
		}
		
		return characterSubNames;
	}
	
	// Character Dance Name
	public static string GetCharacterDanceName(string key)
	{
		return GetFromCharacterResources(key, "Dance Name");
	}
	
	// Dance Change
	public static DanceChangeState GetCharacterDanceChange(string key)
	{
		var value = GetFromCharacterResources(key, "Dance Change");
		
		DanceChangeState danceChange = DanceChangeState.NO;
		
		// IsDefined matches the exact, case-sensitive member name; any other text leaves the
		// result at DanceChangeState.NO.
		if (Enum.IsDefined(typeof(DanceChangeState), value))
		{
			danceChange = (DanceChangeState)Enum.Parse(typeof(DanceChangeState), value);
		}
		
		return danceChange;
	}

	// Scene Name
	public static string GetStageSceneName (string key)
	{	
		return GetFromStageResources(key, "Scene Name");
	}
	
	// Stage text
	public static string GetStageTextName (string key)
	{	
		return GetFromStageResources(key, GetLocalizeTextKey());
	}
	
	/// <summary>
	/// Dance 向かい合わせを使うかどうか.
	/// </summary>
	/// <returns><c>true</c>, if to face was faced, <c>false</c> otherwise.</returns>
	/// <param name="key">Key.</param>
	public static bool IsFaceToFace(string key)
	{
		var faceToFace = GetFromDanceResources(key, "FaceToFace");
		// Only the exact text "YES" counts as true; "yes" or "Yes" give false.
		return faceToFace == "YES";
	}
	
	/// <summary>
	/// Stage のちょっと変わったカメラ調整を使うかどうか.
	/// </summary>
	/// <returns><c>true</c>, if the orientation is used, <c>false</c> otherwise.</returns>
	/// <param name="key">Key.</param>
	public static bool IsStageOrientation(string key)
	{
		var isUseOrientation = GetIntFromStageResources(key, "IsUseOrientation");
		// Any nonzero value enables it, so 1 or 2 both give true, and a null value converts to 0
		// and gives false.
		return (isUseOrientation != 0);
	}
}
