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
		if (list.Contains("Random0000")) {
			// Only the first "Random0000" is removed, so that entry is left out of the key list.
			list.Remove("Random0000");
		}
		var keys = list.ToArray();
		return keys;
	}

	// Get From properties of character class.
	private static string GetFromCharacterResources(string characterKey, string subKey)
	{	
		var dictionaryResource = Resource00.sharedInstance.resources("Character Resource");
		// Throws if the entry or field is missing or the field is not a string.
		var targetValue = (string)((IDictionary<string, object>)dictionaryResource[characterKey])[subKey];
		return targetValue;
	}
	
	// Get From properties of dance class.
	private static string GetFromDanceResources(string danceKey, string subKey)
	{	
		var dictionaryResource = Resource00.sharedInstance.resources("Dance Resource");
		var targetValue = (string)((IDictionary<string, object>)dictionaryResource[danceKey])[subKey];
		return targetValue;
	}
	
	// Get From properties of stage class.
	private static string GetFromStageResources(string stageKey, string subKey)
	{	
		var dictionaryResource = Resource00.sharedInstance.resources("Stage Resource");
		var targetValue = (string)((IDictionary<string, object>)dictionaryResource[stageKey])[subKey];
		return targetValue;
	}
	
	// Get From integer properties of stage class.
	private static int GetIntFromStageResources(string stageKey, string subKey)
	{	
		var dictionaryResource = Resource00.sharedInstance.resources("Stage Resource");
		// A stored number or numeric string converts; a null value becomes 0.
		var targetValue = System.Convert.ToInt32(((IDictionary<string, object>)dictionaryResource[stageKey])[subKey]);
		return targetValue;
	}
	
	public static string[] GetCharacterResourceData (string arrayForKey)
	{
		var dictionaryResource = Resource00.sharedInstance.resources("Character Resource");
		if (arrayForKey == "Key")
		{
			// Both branches walk the same table in its own order, so index i matches across the
			// arrays while the table stays unchanged.
			return dictionaryResource.Select(x => x.Key).ToArray();
		}
		else
		{
			// Every entry must have this field, or the lookup throws.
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
		if (list.Contains("---")) {
			// Only the first "---" is removed; any others stay in the list.
			list.Remove("---");
		}
		var keys = list.ToArray();
		return keys;
	}
	
	// Get Name of Character
	public static string GetCharacterName (string key)
	{	
		var value = GetFromCharacterResources(key, "Model Name");
		return value;
	}
	
	public static string GetLocalizeTextKey()
	{	
		// Every text lookup uses the Japanese column.
		return "Text ja-jp";
	}
	
	// Character text
	public static string GetTextName (string key)
	{	
		var value = GetFromCharacterResources(key, GetLocalizeTextKey());
		return value;
	}
	
	// Character Sub Name
	public static string[] GetCharacterSubNames(string key)
	{
		var value = GetFromCharacterResources(key, "Sub Model Name");
		var characterSubNames = new string[0];
		
		// "---" means no sub names. "a,,b" gives ["a","b"], and spaces around names are kept.
		if (value != null && value != "---") {
			characterSubNames = value.Split(new []{','}, StringSplitOptions.RemoveEmptyEntries);
		}
		
		return characterSubNames;
	}
	
	// Character Dance Name
	public static string GetCharacterDanceName(string key)
	{
		var value = GetFromCharacterResources(key, "Dance Name");
		return value;
	}
	
	// Dance Change
	public static DanceChangeState GetCharacterDanceChange(string key)
	{
		var value = GetFromCharacterResources(key, "Dance Change");
		
		DanceChangeState DanceChange = DanceChangeState.NO;
		
		// Only an exact, case-sensitive enum name is accepted; numeric strings and unknown names
		// give NO, and a null value throws.
		if (Enum.IsDefined(typeof(DanceChangeState), value))
		{
			DanceChange = (DanceChangeState)Enum.Parse(typeof(DanceChangeState), value);
		}
		
		return DanceChange;
	}

	// Scene Name
	public static string GetStageSceneName (string key)
	{	
		var value = GetFromStageResources(key, "Scene Name");
		return value;
	}
	
	// Stage text
	public static string GetStageTextName (string key)
	{	
		var value = GetFromStageResources(key, GetLocalizeTextKey());
		return value;
	}
	
	/// <summary>
	/// Dance 向かい合わせを使うかどうか.
	/// </summary>
	/// <returns><c>true</c>, if to face was faced, <c>false</c> otherwise.</returns>
	/// <param name="key">Key.</param>
	public static bool IsFaceToFace(string key)
	{
		var faceToFace = GetFromDanceResources(key, "FaceToFace");
		// Only the exact, case-sensitive "YES" counts as true.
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
		// Any nonzero value turns the orientation on.
		return (isUseOrientation != 0);
	}
}
