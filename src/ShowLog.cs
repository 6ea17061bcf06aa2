/*
 * Replaces the body with a falling log on tap and restores the body afterwards, with LateUpdate
 * stepping through countdown stages. Tap stores the target's position and a yaw that faces the
 * camera, resets the countdowns and spawns the effect there. LateUpdate then shows the log, drops
 * it to y = 0, spawns the effect again at this object's position and finally hides the log.
 */
using UnityEngine;

public class ShowLog : TapSpecialize
{
    /// <summary>
    /// Set only in Start when body, log, targetTransform and the formation's dancers all exist;
    /// without it Tap does nothing.
    /// </summary>
    bool tapEnabled_ = false;
    public GameObject body;
    public GameObject log;
    public GameObject effect;
    public Transform targetTransform;
    public float gravity = -9.8f * 0.5f;
    public float delay0 = 1.0f;
    public float delay1 = 1.0f;
    public float delay2 = 1.0f;
    public float delay3 = 1.0f;
    float speed;
    Vector3 position;
    Quaternion rotation;
    bool logActive;
    float delayWork0;
    float delayWork1;
    float delayWork2;
    float delayWork3;

	// Use this for initialization
	void Start () {
        if (body == null) return;
        if (log == null) return;
        if (targetTransform == null) return;

        if (Formation.sharedInstance == null) return;
        if (Formation.sharedInstance.dancers == null) return;
        tapEnabled_ = true;
	}

    void Tap()
    {
        if (!tapEnabled_) return;
        // A second tap during the sequence is ignored until the last stage clears logActive.
        if (logActive) return;
       
        position = targetTransform.position;
        Vector3 toCamera = Camera.main.transform.position-position;
        toCamera.y = 0.0f;
        // The vertical offset is zeroed, so the log turns to face the camera horizontally.
        rotation = Quaternion.LookRotation(toCamera);

        // Resetting speed and every countdown restarts the sequence from its first stage.
        speed = 0.0f;
        delayWork0 = delay0;
        delayWork1 = delay1;
        delayWork2 = delay2;
        delayWork3 = delay3;
        logActive = true;

        Quaternion effectRotation = Quaternion.Euler(-90.0f, 0.0f, 0.0f);
        Object.Instantiate(effect, position, effectRotation);
    }

    void Show(bool show)
    {
        body.SetActive(!show);
        log.SetActive(show);
    }

    void LateUpdate()
    {
        if (!logActive) return;

        // The else-if chain advances only the first unfinished stage each frame: delay0, delay1,
        // the fall, delay2, delay3, then finish.
        if (delayWork0 > 0.0f)
        {
            delayWork0 -= Time.deltaTime;
            if (delayWork0 <= 0.0f) Show(true);
        }
        else if (delayWork1 > 0.0f)
        {
            delayWork1 -= Time.deltaTime;
        }
        else if(position.y > 0.0f)
        {
            // With the default gravity of -4.9 and a 0.02 s frame, speed grows by 0.00196 each
            // frame and y drops by the accumulated speed, so the fall speeds up.
            speed -= gravity * Time.deltaTime * Time.deltaTime;
            position.y -= speed;
            // Clamping to zero ends the fall stage, because the next frame's check needs y above
            // zero.
            if (position.y < 0.0f) position.y = 0.0f;
        }
        else if (delayWork2 > 0.0f)
        {
            delayWork2 -= Time.deltaTime;
            if (delayWork2 <= 0.0f)
            {
                Quaternion effectRotation = Quaternion.Euler(-90.0f, 0.0f, 0.0f);
                Object.Instantiate(effect, transform.position, effectRotation);
            }
        }
        else if (delayWork3 > 0.0f)
        {
            delayWork3 -= Time.deltaTime;
        }
        else
        {
            Show(false);
            logActive = false;
        }

        // Position and rotation are written on every active frame, including the frame that hides
        // the log.
        log.transform.position = position;
        log.transform.rotation = rotation;
    }
}
