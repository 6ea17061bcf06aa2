/*
 * Sends lifecycle messages to the target. OnStart goes out in Start, OnFirstUpdate after the first
 * few Update calls are skipped, and OnDoneFormation when Formation invokes its callback. The final
 * message then disables or destroys this component according to isSleep and isDestroy. When
 * isWaitFormation is set, that final step moves from the first update to the callback.
 */
using UnityEngine;

public class StartSync : MonoBehaviour
{
    [HideInInspector]
    public GameObject target;
    [HideInInspector]
    public bool isWaitFormation;
    [HideInInspector]
    public bool isSleep;
    [HideInInspector]
    public bool isDestroy;

    /// <summary>
    /// Found by FindObjectOfType on first use; the static callback reaches the component only
    /// through this, so it acts on whichever instance was found.
    /// </summary>
    static StartSync mInstance;
    public static StartSync sharedInstance
    {
        get
        {
            if (mInstance == null)
                mInstance = GameObject.FindObjectOfType<StartSync>();
            return mInstance;
        }
    }

    bool isNotFirstUpdate;
    public int frames = 5;

	// Use this for initialization
	void Start ()
    {
        isNotFirstUpdate = false;
        target.SendMessage("OnStart", SendMessageOptions.DontRequireReceiver);
        if (!isWaitFormation) return;

        Formation instance = Formation.sharedInstance;
        if (instance == null)
        {
            // Without a formation the component stops waiting, so the first update does the sleep
            // or destroy step itself.
            isWaitFormation = false;
            return;
        }
        instance.callbackReceiver += FormationCallbackReceiver;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (frames > 0)
        {
            // With frames = 5, Update calls one to five only count down, and the sixth sends
            // OnFirstUpdate.
            --frames;
            return;
        }

        if (!isNotFirstUpdate)
        {
            isNotFirstUpdate = true;
            target.SendMessage("OnFirstUpdate", SendMessageOptions.DontRequireReceiver);

            if (isWaitFormation) return;

            if (isSleep) this.enabled = false;
            if (isDestroy) GameObject.Destroy(gameObject);
        }
	}

    static void FormationCallbackReceiver()
    {
        StartSync instance = sharedInstance;
        if (instance == null) return;

        instance.target.SendMessage("OnDoneFormation", SendMessageOptions.DontRequireReceiver);
        if (instance.isSleep) instance.enabled = false;
        if (instance.isDestroy) GameObject.Destroy(instance.gameObject);
    }
}
