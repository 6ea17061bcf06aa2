/*
 * A ScriptableObject asset, loaded once from Resources, holds the debug start choices and the
 * lists of characters and stages. On first access, sharedInstance loads the asset and builds
 * hashtables keyed by each character or stage key, so lookups by key return names and dance
 * settings as strings. The helper classes are the serializable rows that the asset stores.
 */
using UnityEngine;
using System.Text;
using System.Collections;

/// <summary>
/// These are the start choices: a stage key, a main character key, a tips flag array and several
/// flags.
/// </summary>
[System.Serializable]
public class SaveDataForDebug {
    public bool usePlayerPrefs;
    public string stageKey = "EqualizerW0000";
    public string characterMainKey = "Branevan0000";
    /// <summary>
    /// Six flags by default; the asset's serialized array may hold a different length.
    /// </summary>
    public bool[] discriptionTips = new bool[6];
    public CameraSequencer.CameraSequencerMode cameraMode;
    public bool introduction, confirmation, applemusicalert;

    /// <summary>
    /// With usePlayerPrefs this reads the pref that sharedInstance seeds from characterMainKey on
    /// first load, so it returns that key until the pref is changed; otherwise it returns the
    /// serialized field.
    /// </summary>
    public string characterMainKey_ {
        get {
            if (usePlayerPrefs) {
                return PlayerPrefs.GetString("Character Main Name");
            } else {
                return characterMainKey;
            }
        }
    }
}

[System.Serializable]
public class characterDataForDebug {
    public string key;
    public string name;
    public string subname;
    public EnumDanceName dance;
    public DanceChangeState change;

    public characterDataForDebug(string key_, string name_, string subname_, string dance_, DanceChangeState change_) {
        key = key_;
        name = name_;
        subname = subname_;
        // Enum.Parse matches the string against EnumDanceName member names and throws
        // ArgumentException when nothing matches. For example, "d001_house01" becomes the member
        // of that name, and sharedInstance later turns it back into that same string.
        dance = (EnumDanceName)System.Enum.Parse(typeof(EnumDanceName), dance_);
        change = change_;
    }
}

[System.Serializable]
public class stageDataForDebug {
    public string key;
    public string name;

    public stageDataForDebug(string key_, string name_) {
        key = key_;
        name = name_;
    }
}

[System.Serializable]
public class ResourceDataForDebug {
    /// <summary>
    /// Several rows share a dance, but every key must be distinct, because sharedInstance adds the
    /// keys with Hashtable.Add, which throws on a duplicate.
    /// </summary>
    public characterDataForDebug[] characters = new characterDataForDebug[] {
        new characterDataForDebug("Branevan0000", "Branevan", "---", "d001_house01", DanceChangeState.NO),
        new characterDataForDebug("Frog0000", "Frog", "---", "d001_house01", DanceChangeState.NO),
        new characterDataForDebug("Beetle0000", "Beetle", "---", "d002_breakin01", DanceChangeState.NO),
        new characterDataForDebug("Alpaca0000", "Alpaca", "---", "d003_contemporary01", DanceChangeState.NO),
        new characterDataForDebug("Crab0000","Crab","---","d001_house01",DanceChangeState.NO),
        new characterDataForDebug("Compass0000","Compass","---","d004_contemporary02",DanceChangeState.NO),
        new characterDataForDebug("Parakeet0000", "Parakeet", "---", "d005_modernballet01", DanceChangeState.NO),
        new characterDataForDebug("KonnyakuL0000", "KonnyakuL", "---", "d006_classicballet01", DanceChangeState.NO),

        new characterDataForDebug("Mimela0000", "Mimela", "---", "d007_soul01", DanceChangeState.NO),
        new characterDataForDebug("Banana_NonPeeled0000", "Banana_NonPeeled", "---", "d008_ota01", DanceChangeState.NO),
        new characterDataForDebug("Banana_Peeled0000", "Banana_Peeled", "---", "d009_idol01", DanceChangeState.NO),
        new characterDataForDebug("Branevan_Heart0000", "Branevan_Heart", "---", "d010_awa01", DanceChangeState.NO),
        new characterDataForDebug("Branevan_Fat0000", "Branevan_Fat", "---", "d011_jazz01", DanceChangeState.NO),
        new characterDataForDebug("Bulldog0000", "Bulldog", "---", "d012_hiphop01", DanceChangeState.NO)
    };
    /// <summary>
    /// Stage keys are likewise added with Hashtable.Add, so they must be unique; saveData's default
    /// stageKey is the first entry.
    /// </summary>
    public stageDataForDebug[] stages = new stageDataForDebug[] {
        new stageDataForDebug("EqualizerW0000", "equalizerW"), 
        new stageDataForDebug("AR0000", "AR"),
        new stageDataForDebug("Live0000","Live")
    };

}

public class DebugSettings : ScriptableObject
{
	/// <summary>
	/// This static reference is the cache behind sharedInstance; once it is set, later calls return
	/// it without rebuilding anything.
	/// </summary>
	static public DebugSettings debugSettings;

    public SaveDataForDebug saveData;
    public ResourceDataForDebug resourceData;

    /// <summary>
    /// The tables are filled only by sharedInstance. Each is keyed by character or stage key and
    /// maps to a string, with enums stored as their member names.
    /// </summary>
    public Hashtable characterNamesHash, characterSubNamesHash, characterDancesHash;
    public Hashtable characterDanceChangeHash, stagesHash;

	// This builds a static instance of the DebugSettings. 
	// Unity doesn't really have a concept of a selfdestructing/persistent object, 
	// so you need to store it off in a static reference there.
	public static DebugSettings sharedInstance {
	    get {
			if (debugSettings == null) {

                // Loads the asset named "DebugSettings" from a Resources folder, typed as
                // DebugSettings.
                debugSettings = Resources.Load("DebugSettings", typeof(DebugSettings)) as DebugSettings;

                debugSettings.characterNamesHash = new Hashtable();
                debugSettings.characterSubNamesHash = new Hashtable();
                debugSettings.characterDancesHash = new Hashtable();
                debugSettings.characterDanceChangeHash = new Hashtable();

                // The four character tables are filled in one pass over the same rows, so each
                // table holds exactly the same keys.
                foreach(characterDataForDebug cd in debugSettings.resourceData.characters){

                    debugSettings.characterNamesHash.Add(cd.key, cd.name);
                    debugSettings.characterSubNamesHash.Add(cd.key, cd.subname);
                    // The dance is stored as its enum member name, for example "d002_breakin01",
                    // not as the enum value.
                    debugSettings.characterDancesHash.Add(cd.key, System.Enum.GetName(typeof(EnumDanceName), cd.dance));
                    debugSettings.characterDanceChangeHash.Add(cd.key, System.Enum.GetName(typeof(DanceChangeState), cd.change));
                }


                debugSettings.stagesHash = new Hashtable();

                foreach (stageDataForDebug sd in debugSettings.resourceData.stages)
                {
                    debugSettings.stagesHash.Add(sd.key, sd.name);
                }

                // Seeding the pref here means characterMainKey_ starts out returning the asset's
                // characterMainKey even in PlayerPrefs mode.
                if (debugSettings.saveData.usePlayerPrefs)
                {
                    PlayerPrefs.SetString("Character Main Name", debugSettings.saveData.characterMainKey);
                }
			}

			return debugSettings;
	    }
	}

}
