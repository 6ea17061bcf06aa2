/*
 * Shared settings for touch recognizers; OnReset puts the state back to Reception and then runs
 * the subclass Reset, which can use manager.
 */
using UnityEngine;

[System.Serializable]
public abstract class TouchRecognizerBase {
    [HideInInspector]
    public TouchManager manager;
    public TouchRecognizerState state;
    public int numberOfFingers = 1;
    public float receptionTime = 0.1f;
    public float delay;
    public bool overUI;
    public TouchStart start;
    public TouchUpdate update;

    public void OnReset()
    {
        this.state = TouchRecognizerState.Reception;
        Reset();
    }

    protected abstract void Reset();
}
