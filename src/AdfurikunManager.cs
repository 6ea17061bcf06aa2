/*
 * Runs rewarded movie ads through an AdfurikunMovieRewardUtility found in the scene and reports
 * each play's outcome to a callback supplied by the caller. On the first Update it looks up the
 * GameObject named "AdfurikunMovieRewardUtility" and passes its own GameObject to
 * setMovieRewardSrcObject, so PlayMovieReward and isEnablePlayReward need that frame to have
 * passed. PlayMovieReward marks a play as in progress. MovieRewardCallback then handles the status
 * messages: it clears isPlaying, sets isWatched on completion, sends analytics events through
 * GAManager and calls FuncRewordWatched. Every status is also logged and added to the front of
 * logText.
 */
using UnityEngine;
using System.Collections;

public class AdfurikunManager : MonoBehaviour
{
    /// <summary>
    /// Cached singleton, set by the first Awake or found lazily by sharedInstance.
    /// </summary>
    static private AdfurikunManager mInstance;

    private bool isInitialized;
    private bool isPlaying;
    private bool isWatched;

    private string logText = string.Empty;
    private string adsInfo = string.Empty;

    //シーン間で値を保持したい場合はstaticにして、DontDestroyOnLoad()する

    private AdfurikunMovieRewardUtility au;

    private System.Action<bool> funcRewordWatched = null;


    #region Singleton
    static public AdfurikunManager sharedInstance
    {
        get
        {
            // If read before any Awake has run, this searches the loaded scenes and can still
            // return null when no instance exists.
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<AdfurikunManager>();
            }
            return mInstance;
        }
    }

    void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys its own GameObject
        // so that only one object handles the callbacks.
        if (mInstance == null)
        {
            mInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    #endregion


    public bool IsPlaying
    {
        get { return isPlaying; }
    }

    public bool IsWached
    {
        get { return isWatched;  }
        set { isWatched = value; }
    }

    /// <summary>
    /// The callback gets isWatched when a play finishes, fails, or is reported not prepared while
    /// playing; Start clears it, so a value assigned before Start runs is lost.
    /// </summary>
    public System.Action<bool> FuncRewordWatched
    {
        set { funcRewordWatched = value; }
    }
 
	void Start () {
        isPlaying = false;
        isWatched = false;
        funcRewordWatched = null;
        au = null;
	}

	void Update () {
        // The flag is set before the lookup, so this setup runs only on the first frame.
        if(!isInitialized) {
            isInitialized = true;

            GameObject au0 = GameObject.Find("AdfurikunMovieRewardUtility");
            //つけた先をシングルトン化するとか、インスタンス化して使うとかしない場合は、以下２行をアタッチした奴を使用する
            au = au0.GetComponent<AdfurikunMovieRewardUtility>();
            au.setMovieRewardSrcObject(gameObject);

            Debug.Log("============= Initialize Adfurikun ======================");
        }
	}


    //AdfurikunMovieRewardUtilityから受け取ったメッセージを処理
    void MovieRewardCallback(ArrayList vars)
    {
        string str = string.Empty;

        // Message layout: [0] is an int status code cast to ADF_MovieStatus, [1] is the provider
        // and [2] is an info string.
        AdfurikunMovieRewardUtility.ADF_MovieStatus state = (AdfurikunMovieRewardUtility.ADF_MovieStatus)((int)(vars[0]));
        object provider = vars[1];
        string info = vars[2] as string;

        switch(state)
        {
            case AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess:        // 動画の準備完了
                addLog( str + provider + ":準備完了(" + info + ")" );
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.NotPrepared:           // 未準備(準備失敗)
                addLog( str + provider + ":準備失敗" );
                // The caller is told only if a play was requested, with isWatched still false;
                // outside a play this is just logged.
                if(isPlaying) {
                    isPlaying = false;
                    GAManager.EventParam("Adfurikun", "PlayReward NotReady", this.adsInfo, 1);
                    if(funcRewordWatched != null)
                    {
                        funcRewordWatched(isWatched);
                    }
                }
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying:          // 動画の再生開始
                // Kept as the label for the analytics events sent later in this play.
                this.adsInfo = info;
                addLog(str + provider + ":再生開始(" + info + ")");
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying:       // 動画の再生が終了（報酬受け取り条件クリア）
                addLog(str + provider + ":再生完了");
                isPlaying = false;
                // The callback receives true only on this path.
                isWatched = true;
                GAManager.EventParam("Adfurikun", "PlayReward Success", this.adsInfo, 1);
                if(funcRewordWatched != null)
                {
                    funcRewordWatched(isWatched);
                }
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying:         // 動画の再生失敗
                addLog(str + provider + ":再生失敗");
                // Unlike NotPrepared, the failure event is sent even when no play is in progress.
                GAManager.EventParam("Adfurikun", "PlayReward Failed", adsInfo, 1);
                if(isPlaying) {
                    isPlaying = false;
                    if(funcRewordWatched != null) {
                        funcRewordWatched(isWatched);
                    }
                }
                break;

            case AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose:               //広告を閉じた
                addLog(str + provider + ":動画を閉じた");
                // Closing only hides the indicator; the result has already been delivered by
                // FinishedPlaying or FailedPlaying.
                UIManager.sharedInstance.HideIndicator();
                break;
            default:
                break;
        }
    }

    void addLog(string str)
    {
        Debug.Log("Adfurikun:" + str);
        // New entries go at the top, for example "<size=18>12:34:56: provider:再生完了</size>\n"
        // followed by the older text.
        logText = "<size=18>" + System.DateTime.Now.ToString("HH:mm:ss: ") + str + "</size>\n" + logText;
    }

    public void PlayMovieReward()
    {
        //動画再生
        au.playMovieReward();
        adsInfo = "";
        // These flags reset the state for a new play, so the callback reports false unless
        // FinishedPlaying arrives.
        isPlaying = true;
        isWatched = false;
    }

    public bool isEnablePlayReward()
    {
        // Both a prepared movie and any network reachability are required; a false result is
        // recorded as a DisablePlayReward event.
        bool flg = au.isPreparedMovieReward() && (Application.internetReachability != NetworkReachability.NotReachable);
        if(!flg) {
            GAManager.EventParam("Adfurikun", "DisablePlayReward", string.Empty, 1);
        }
        return flg;
    }
}
