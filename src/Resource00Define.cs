/*
 * Holds the string keys used to read the resource JSON, plus two comparers that order character or
 * stage keys by the numeric ID stored in each entry. Each comparison looks both keys up through
 * Resource00.sharedInstance. Because of that, a sort also triggers the first load of the resource
 * file if it has not happened yet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Resource00Define {

	//リソースのタイプ マスタデータ
	public static string RESOURCE_CHARACTER			= "Character Resource";		//キャラクタリソース
	public static string RESOURCE_DANCE				= "Dance Resource"; //ダンスリソース
	public static string RESOURCE_STAGE				= "Stage Resource"; //ステージリソース

	//キャラクタリソースの詳細データキー値
	public static string CHARACTER_MODEL_NAME		= "Model Name";
	public static string CHARACTER_SELECT_IMAGE		= "Select Image";
	public static string CHARACTER_DANCE_NAME		= "Dance Name";
	public static string CHARACTER_RENTAL			= "Rental";
	public static string CHARACTER_RENTALTIME		= "RentalTime";
	public static string CHARACTER_EXTENSION_DATA	= "Extension Data";
	/// <summary>
	/// Builds a per-language text key; for example, TEXT("en") gives "Text en".
	/// </summary>
	public static string TEXT(string lang) {
		return "Text "+lang;
	}

	//ステージリソースの詳細データキー値
	public static string STAGE_SELECT_IMAGE_SUB = "Select Image Sub";
	public static string STAGE_SELECT_IMAGE		= "Select Image";
}

public class ComparerCharacterSelect : IComparer
{
	#region IComparer メンバ
	/// <summary>
	/// Both arguments are cast to string, so this comparer only works on lists of character keys.
	/// </summary>
	public int Compare(object x, object y)
	{
		string keyX = (string)x;
		string keyY = (string)y;
		
		IDictionary<string, object> characterResources = Resource00.sharedInstance.resources (Resource00Define.RESOURCE_CHARACTER);
		IDictionary<string, object> charaX = characterResources [keyX] as IDictionary<string,object>;
		IDictionary<string, object> charaY = characterResources [keyY] as IDictionary<string,object>;
		int columnIdX = (int)JsonUtility.GetProperty (charaX, "ID");
		int columnIdY = (int)JsonUtility.GetProperty (charaY, "ID");
		
		// Subtracting the IDs gives ascending order; IDs 3 and 7 give -4, so x sorts first.
		return columnIdX - columnIdY;
	}
	#endregion
}

public class ComparerStageSelect : IComparer
{
	#region IComparer メンバ
	/// <summary>
	/// Same ascending-by-ID rule as the character comparer, applied to entries under the stage
	/// resource type.
	/// </summary>
	public int Compare(object x, object y)
	{
		string keyX = (string)x;
		string keyY = (string)y;
		
		IDictionary<string, object> stageResources = Resource00.sharedInstance.resources (Resource00Define.RESOURCE_STAGE);
		IDictionary<string, object> stageX = stageResources [keyX] as IDictionary<string,object>;
		IDictionary<string, object> stageY = stageResources [keyY] as IDictionary<string,object>;
		int columnIdX = (int)JsonUtility.GetProperty (stageX, "ID");
		int columnIdY = (int)JsonUtility.GetProperty (stageY, "ID");
		
		return columnIdX - columnIdY;
	}
	#endregion
}
