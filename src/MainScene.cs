/*
 * Tracks the scene's MainScene and runs its onStart delegates once, in Start. sharedInstance is
 * set in Awake and cleared on disable, while isExist searches for an active MainScene each time it
 * is read.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainScene : MonoBehaviour
{
    private static MainScene mInstance;

    public List<EventDelegate> onStart = new List<EventDelegate>();
    public static MainScene sharedInstance
    {
        get
        {
            return mInstance;
        }
    }

    public static bool isExist
    {
        get
        {
            return GameObject.FindObjectOfType<MainScene>() != null;
        }
    }

    void Awake()
    {
        Debug.Log("MainScene Awake");
        mInstance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (EventDelegate.IsValid(onStart))
        {
            EventDelegate.Execute(onStart);
        }
    }
    
    void OnDisable()
    {
        Debug.Log("MainScene OnDisable");
        mInstance = null;
    }
}
