/*
 * Switches the first child renderer on and off along a timeline of show events. The timer restarts
 * whenever the layer 0 state tagged "Dance" begins while the Appearance reports isOver.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class ShowEvent {
    public float t;
    public bool isShow;
}

public class ShowController : MonoBehaviour {
    public ShowEvent[] showEvents;
    Renderer body;
    Appearance appearance;
    Animator animator;
    public float timer;
    bool lastIsPlay;

    // Use this for initialization
    void Start () {
        body = GetComponentInChildren<Renderer>();
        appearance = GetComponent<Appearance>();
        animator = GetComponent<Animator>();
    }

    void LateUpdate () {
        if (showEvents == null || showEvents.Length <= 0)
            return;

        var stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        var isPlay = appearance.isOver && stateInfo.IsTag("Dance");
        if (isPlay && !lastIsPlay) {
            timer = 0.0f;
        }

        float totalTime = showEvents.Select(e => e.t).Sum();
        float remain = Mathf.Min(timer, totalTime - 0.01f);
        // Each t is subtracted in turn until remain runs out. With t values 1 and 2 and a timer of
        // 1.5, the second event is picked. Past the end, remain is held just under the total, so
        // the last event stays in effect.
        var showEvent = showEvents.Where(e => (remain -= e.t) <= 0.0f).First();
        if (showEvent != null) {
            body.enabled = showEvent.isShow;
        }
        
        if (isPlay) {
            timer += Time.deltaTime;
        }

        lastIsPlay = isPlay;
    }
}
