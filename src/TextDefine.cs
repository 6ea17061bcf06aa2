/// <summary>
/// Holds user-facing dialog and setting texts, each fetched by key from the localization column
/// that matches the device language. The column is chosen once and cached, and every text field is
/// filled when the class is first used.
/// </summary>
public class TextDefine
{
    /// <summary>
    /// The cached column name stays null until localizeKey is first read and is never recomputed
    /// after that.
    /// </summary>
    private static string mLocalizeKey= null;

    public static string localizeKey 
    {  
        get 
        {
            if (null == mLocalizeKey)
            {
                // Only a Japanese system language selects "Text ja-jp"; any other language, such
                // as French, falls back to "Text en-us".
                mLocalizeKey = (UnityEngine.Application.systemLanguage == UnityEngine.SystemLanguage.Japanese) ? "Text ja-jp" : "Text en-us";
            }

            return mLocalizeKey;
        }
    }
    
    public static string TextFromKey(string key)
    {
        // The current column name is passed with each key, so every lookup uses the same cached
        // language.
        return Localize00.GetLocalizeTextMain( key, localizeKey );
    }
    
    #region CommonText

    /// <summary>
    /// Static initializers run in declaration order. The null assignment to mLocalizeKey above
    /// therefore happens before these lookups and does not clear the cached key. A language change
    /// after startup leaves these texts unchanged.
    /// </summary>
    public static string NEEDVERSIONUP = TextFromKey("Dialog NeedVersionUp");

    //はい
    public static string DIALOG_YES = TextFromKey("Dialog YES");
    //いいえ
    public static string DIALOG_NO = TextFromKey("Dialog NO");
    //閉じる
    public static string DIALOG_CLOSE = TextFromKey("Dialog Close");
    //OK
    public static string DIALOG_OK = TextFromKey("Dialog OK");

    #endregion

    #region MiyaChanText
    //レンタルダンサー設定
    public static string INFO_RENTALDANCER = TextFromKey("Setting RentalDancer Information");

    //レンタルダンサー設定のON設定
    public static string INFO_RENTALDANCER_ACTIVE = TextFromKey("Setting RentalDancer Active");

    //ミヤチャンのインターフェースを外すと文言
    public static string DISABLE_RENTALDANCER = TextFromKey("Dialog RentalDancer Disable");

    //ミヤチャンを消してよいか
    public static string ASK_RENTALDANCER = TextFromKey("Dialog RentalDancer Ask");

    //ミヤチャンが音楽を失敗/中止したとき
    public static string FAIL_PLAYREWARD = TextFromKey("Dialog RentalDancer Failed");
    
    //ミヤチャンが音楽を成功したとき
    public static string SUCCESS_PLAYREWARD = TextFromKey("Dialog RentalDancer Success");


    //拡張パックレンタルダンサー設定
    public static string EXT_MIYACHAN = TextFromKey("Setting Ext Miyachan");

    //バージョンが足りないと表示
    public static string WARNING_RENTALDANCER_DISABLE = TextFromKey("Setting RentalDancer Warning Disable");
    #endregion

	#region ItemText
	//mp3音楽を再生したとき、高音質は再生できません
	public static string PLAYMUSIC_MP3_ERROR = TextFromKey("Dialog PlayMusic Mp3 Error");
	#endregion
	
}
