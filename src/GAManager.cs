/*
 * Wraps a GoogleAnalyticsV4 component in a lazily created plain C# singleton, and its static
 * ChangeScene and EventParam route calls to the shared instance. StartGA must run to find the
 * component in the scene, set its bundleVersion from VersionCheck and start a session. Until then,
 * or if no component is found, screen and event calls only write to the Unity log. EndGA stops the
 * session when a component was found.
 */
using UnityEngine;

/*
 * 使い方Example
 * GAManager.ChangeScene ( "Title" ); //シーン名で推奨
 * GAManager.EventParam(str1, str2, str3, int1);
 */
public class GAManager
{

    #region Singleton
    static private GAManager mInstance;

    static public GAManager sharedInstance
    {
        get {
            if(mInstance == null) 
            {
                CreateInstance();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Creates and initializes an instance only when none exists; otherwise it returns the existing
    /// one.
    /// </summary>
    static public GAManager CreateInstance()
    {
        if(mInstance == null) {
            mInstance = new GAManager();
            mInstance.InitializeInstance();
        }
        return mInstance;
    }

    public GAManager()
    {
    }
    #endregion


    private GoogleAnalyticsV4   ga;

    public void InitializeInstance()
    {
        ga = null;
    }

    public void StartGA()
    {
        // Searches the loaded scenes, so calling this again finds the component again and starts
        // another session.
        ga = GameObject.FindObjectOfType<GoogleAnalyticsV4>();
        if(ga != null) {
            ga.bundleVersion = VersionCheck.sharedInstance.GetAppVersion();
            Debug.Log("start GA Version = " + ga.bundleVersion);
            ga.StartSession();
        }
    }

    public void EndGA()
    {
        if(ga != null) {
            ga.StopSession();
        }
    }

    public void ChgScene(string sceneName)
    {
        Debug.Log("GA changeScene:" + sceneName);
        if(ga != null) {
            ga.LogScreen(sceneName);
        }
    }

    static public void ChangeScene(string sceneName)
    {
        GAManager.sharedInstance.ChgScene(sceneName);
    }

    /// <summary>
    /// Every event is written to the console, but it is sent only when StartGA has found a
    /// component.
    /// </summary>
    public void EvtParam(string category, string eventname, string label = "", int value = 0)
    {
        Debug.Log("GA event:" + category + ":" + eventname + ":" + label + ":" + value);
        if(ga != null) {
            ga.LogEvent(category, eventname, label, value);
        }
    }

    static public void EventParam(string category, string eventname, string label = "", int value = 0)
    {
        GAManager.sharedInstance.EvtParam(category, eventname, label, value);
    }

}
