using UnityEngine;

/// <summary>
/// What the game keeps between launches, in PlayerPrefs: whether the trial tutorial was seen, the chosen
/// stage, and whether this is the first launch, which plays the introduction.
/// </summary>
public static class SaveData
{
	private const string KEY_SAW_TUTORIAL = "isSawOtameshiTutorial";
	private const string KEY_STAGE = "Stage Key";
	private const string KEY_INTRODUCTION = "introduction";

	private static bool? mIsIntroduction;
	private static int mIntroductionFrame;

	public static bool isSawOtameshiTutorial
	{
		get { return PlayerPrefs.GetInt(KEY_SAW_TUTORIAL, 0) != 0; }
		set { PlayerPrefs.SetInt(KEY_SAW_TUTORIAL, value ? 1 : 0); }
	}

	/// <summary>
	/// True on the first launch while its first stage loads, where the introduction is built; later
	/// stages of that launch get false. The first read of a launch records that the introduction
	/// has been shown, so later launches get false.
	/// </summary>
	public static bool isIntroduction
	{
		get
		{
			if (mIsIntroduction == null) {
				mIsIntroduction = PlayerPrefs.GetInt(KEY_INTRODUCTION, 1) != 0;
				PlayerPrefs.SetInt(KEY_INTRODUCTION, 0);
				mIntroductionFrame = Time.frameCount;
			}
			return mIsIntroduction.Value && Time.frameCount == mIntroductionFrame;
		}
	}

	/// <summary>The stage chosen in the menu; the catalogue's first stage until one is chosen.</summary>
	public static string GetStageKey()
	{
		string key = PlayerPrefs.GetString(KEY_STAGE, string.Empty);
		if (string.IsNullOrEmpty(key)) {
			var stages = Resource00Util.CreateStageSelectArray();
			key = stages.Count > 0 ? (string)stages[0] : string.Empty;
		}
		return key;
	}

	public static void SetStageKey(string key)
	{
		PlayerPrefs.SetString(KEY_STAGE, key);
	}
}
