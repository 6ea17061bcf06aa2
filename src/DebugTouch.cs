/*
 * Logs when the first touch begins, and tracks a left-then-right swing of the device with a small
 * state machine on the accelerometer's X axis. The phase moves from SwingInvalid to SwingLeft
 * below -0.75, then to SwingRight above 0.75, then to SwingStop once X falls within ±0.25, and
 * back to SwingInvalid on the next sample. A 1-second timer starts on the left swing and resets
 * the phase when it runs out.
 */
using UnityEngine;

public class DebugTouch : MonoBehaviour {
    enum AccPhase {
        SwingInvalid,
        SwingLeft,
        SwingRight,
        SwingStop
    }

    private AccPhase phase;
    /// <summary>
    /// This is the countdown in seconds. It stays 0, and therefore idle, until a left swing sets it
    /// to 1.
    /// </summary>
    private float time;
	// Use this for initialization
	void Start () {
        Debug.Log("DebugTouch Start");
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount > 0) {
            Touch touch = Input.touches[0];
            switch (touch.phase) {
                case TouchPhase.Began:
                Debug.Log("DebugTouch Update: touch phase began");
                break;
                case TouchPhase.Ended:
                break;
                case TouchPhase.Moved:
                break;
                case TouchPhase.Stationary:
                case TouchPhase.Canceled:
                break;
            }
        }
        // The timer is set only on entering SwingLeft, so the whole left-right-stop sequence must
        // finish within one second. For example, a left swing at 0 s and a right swing at 1.2 s
        // find the phase already reset at 1.0 s.
        if (time > 0) {
            time -= Time.deltaTime;
            if (time <= 0) {
                time = 0;
                phase = AccPhase.SwingInvalid;
            }
        }
        if (Input.accelerationEventCount > 0) {
            // Each frame reads only the current acceleration, once, so the phase advances by at
            // most one step per frame.
            Vector3 acc = Input.acceleration;
            switch (phase) {
                case AccPhase.SwingInvalid:
                if (acc.x < -0.75f) {
                    time = 1.0f;
                    phase = AccPhase.SwingLeft;
                }
                break;
                case AccPhase.SwingLeft:
                if (acc.x > 0.75f) {
                    phase = AccPhase.SwingRight;
                }
                break;
                case AccPhase.SwingRight:
                if (-0.25f < acc.x && acc.x < 0.25) {
                    phase = AccPhase.SwingStop;
                }
                break;
                case AccPhase.SwingStop:
                phase = AccPhase.SwingInvalid;
                break;
            }
        }
	}
}
