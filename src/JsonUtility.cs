using System.Collections.Generic;

/// <summary>
/// Safe look-ups in the dictionaries that MiniJSON makes. Whole numbers come back as int when they fit,
/// so callers can cast them straight to (int). In the global namespace, so it is the one the game's
/// files see rather than UnityEngine.JsonUtility.
/// </summary>
public static class JsonUtility
{
	/// <summary>The value at key, or null when the key is missing.</summary>
	public static object GetProperty(IDictionary<string, object> dict, string key)
	{
		return GetProperty(dict, null, key);
	}

	/// <summary>The value at key, or defaultValue when the dictionary, the key or its value is missing.</summary>
	public static object GetProperty(IDictionary<string, object> dict, object defaultValue, string key)
	{
		object value;
		if (dict == null || key == null || !dict.TryGetValue(key, out value) || value == null) {
			return defaultValue;
		}
		if (value is long) {
			long l = (long)value;
			if (l >= int.MinValue && l <= int.MaxValue) {
				return (int)l;
			}
		}
		return value;
	}
}
