// Replacement for the community utility PlayerPrefsX (not served by a registry): the calls the game makes,
// a long kept in PlayerPrefs as two ints under key+"_lowBits" and key+"_highBits".
using UnityEngine;

public static class PlayerPrefsX
{
	public static void SetLong(string key, long value)
	{
		PlayerPrefs.SetInt(key + "_lowBits", unchecked((int)(value & 0xFFFFFFFFL)));
		PlayerPrefs.SetInt(key + "_highBits", unchecked((int)(value >> 32)));
	}

	public static long GetLong(string key, long defaultValue = 0)
	{
		if (!PlayerPrefs.HasKey(key + "_lowBits")) return defaultValue;
		long low = (uint)PlayerPrefs.GetInt(key + "_lowBits");
		long high = PlayerPrefs.GetInt(key + "_highBits");
		return (high << 32) | low;
	}
}
