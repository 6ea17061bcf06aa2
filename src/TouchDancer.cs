/*
 * Turns touch messages on one dancer into hit notifications and a shared head look-at. Tap and
 * LongPress receive viewport coordinates as text. RayCast finds which direct child of this root
 * was touched and stores it in touchedObjects. Update sends "HitDancer" for stored entries, once
 * for a tap and every frame while a long press lasts. A long press also moves the static look-at
 * point and raises weight. Update turns weight into currentWeight, which the static FaceTrackTouch
 * applies to any animator given to it. Prepare and Release set the animators.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TouchDancer : MonoBehaviour, IPrepare {
    /// <summary>
    /// This maps each touched part's GameObject to its RaycastHitData. A part has at most one
    /// entry, because RayCast removes an old entry before adding a new one.
    /// </summary>
    Hashtable touchedObjects;

    Animator[] animators = null;

    SAManager manager;
    float weight;
    bool isTouch;
    /// <summary>
    /// Starting at negative infinity means an End with no earlier Start never finds a newer long
    /// press, so its cleanup runs.
    /// </summary>
    float longPressStartTime = float.NegativeInfinity;


    /// <summary>
    /// These are static, so every instance and every FaceTrackTouch caller shares one look-at
    /// point.
    /// </summary>
    static Vector3 lastLookAt = Vector3.zero, lastLookAtWork = Vector3.zero;

    public ControlPoint q1;
    public ControlPoint q2;
    public GameObject prefabTapSendTo;
    /// <summary>
    /// This is created by the first Awake only. Unity's null check treats a destroyed instance as
    /// null, so a later Awake makes a new one.
    /// </summary>
    static GameObject tapSendTo = null;
    TouchSpriteController touchSpriteController = null;
    /// <summary>
    /// Any instance holding animators overwrites these each frame. lastWeight keeps the previous
    /// frame's value for FaceTrackTouch.
    /// </summary>
    static float lastWeight = 0, currentWeight = 0;

    void Awake() {
        touchedObjects = new Hashtable();
        // Update reads isPlaying from this every frame.
        manager = GameObject.FindObjectOfType<SAAbstractManager>() as SAManager;
        if (tapSendTo == null) {
            tapSendTo = GameObject.Instantiate(prefabTapSendTo, Vector3.zero, Quaternion.identity) as GameObject;
        }
    }

    /// <summary>
    /// Once the TouchSprite object is found, Tap and LongPress also drive its sprite controller;
    /// DetachObject stops that again.
    /// </summary>
    void AttachObject() {
        GameObject touchSprite = GameObject.Find("TouchSprite");
        if (touchSprite != null) {
            touchSpriteController = touchSprite.GetComponent<TouchSpriteController>();
        }
    }

    void DetachObject() {
        touchSpriteController = null;
    }

    /// <summary>
    /// Builds one animator slot per dancer, by index. Null or empty input leaves the previous
    /// animators in place.
    /// </summary>
    public void Prepare(GameObject[] dancers) {
        if (dancers == null || dancers.Length == 0) {
            return;
        }

        animators = new Animator[dancers.Length];
        for (int i = 0; i < animators.Length; i++) {
            animators[i] = dancers[i].GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Without animators, Update stops recomputing currentWeight and SetLookAt falls back to a
    /// fixed depth of 3.5.
    /// </summary>
    public void Release(GameObject[] dancers) {
        animators = null;
    }

    void Update() {
        var removeKeys = new List<object>();
        // Changing a Hashtable while enumerating it throws, so changes are gathered first and
        // applied in the second loop.
        foreach (DictionaryEntry kvp in touchedObjects) {
            GameObject target = kvp.Key as GameObject;
            if (target == null) {
                continue;
            }
            RaycastHitData data = (RaycastHitData)kvp.Value;
            if (data.enabled) {
                target.SendMessage("HitDancer", data, SendMessageOptions.DontRequireReceiver);
            }

            // Tap entries are sent once and then disabled, not removed, in the loop below. They
            // stay until RemoveAll runs or RayCast replaces them, while long-press entries keep
            // firing each frame.
            if (! data.longPress) {
                removeKeys.Add(kvp.Key);
            }
        }


        foreach (var key in removeKeys) {
            RaycastHitData data = (RaycastHitData)touchedObjects[key];
            data.enabled = false;
            touchedObjects[key] = data;
        }

        if (!manager.isPlaying && touchedObjects.Count > 0) {
            // remove when not palying
            RemoveAll();
        }

        if (animators != null) {
            // The ramp uses the same Bezier as the camera tracking. For example, Q1 and Q2 at 0.5
            // and t 0.5 give 0.1875 + 0.1875 + 0.125 = 0.5, halved to 0.25.
            lastWeight = currentWeight;
            float t = weight, oneMinusT = 1 - t;
            float Q1 = q1.radius * Mathf.Sin(q1.theta * Mathf.Deg2Rad);
            float Q2 = 1 - q2.radius * Mathf.Sin(q2.theta * Mathf.Deg2Rad);
            currentWeight = 3 * Q1 * t * oneMinusT * oneMinusT + 3 * Q2 * t * t * oneMinusT + t * t * t;
            currentWeight *= 0.5f;
        }
        // The weight moves by 0.1 per frame, taking ten frames from 0 to 1. It steps after
        // currentWeight is computed, so currentWeight trails by one frame.
        weight = Mathf.Clamp01(weight + (!isTouch ? -0.1f : 0.1f));

    }

    public static void FaceTrackTouch(Animator animator) {
        // Checking lastWeight too means the first frame at zero still writes a zero weight,
        // instead of leaving the last non-zero one in place.
        if (lastWeight > 0 || currentWeight > 0) {
            animator.SetLookAtPosition(lastLookAt);
            animator.SetLookAtWeight(currentWeight);
        }
    }

    void RemoveAll() {
        // Each stored part gets "ReleaseDancer" before the table is emptied.
        foreach (DictionaryEntry kvp in touchedObjects) {
            GameObject target = kvp.Key as GameObject;
            if (target == null) {
                continue;
            }
            target.SendMessage("ReleaseDancer", SendMessageOptions.DontRequireReceiver);
        }
        touchedObjects.Clear();
    }

    void ApplyOrientation(ref float x, ref float y) {
        switch (Screen.orientation) {
        case ScreenOrientation.LandscapeLeft:
            break;
        case ScreenOrientation.LandscapeRight:
            break;
        case ScreenOrientation.Portrait:
            break;
        case ScreenOrientation.PortraitUpsideDown:
            break;
        }
    }

    void Tap(string stringPoint) {
        // Expects "x,y" in viewport units. Empty pieces are dropped, so "0.5,,0.3" also works,
        // while any input that does not yield exactly two parsable floats is ignored.
        string[] points = stringPoint.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        if (points.Length != 2 || !float.TryParse(points[0], out x) || !float.TryParse(points[1], out y)) {
            return;
        }
        ApplyOrientation(ref x, ref y);
        Vector3 pos = new Vector3(x, y, 0);
        // A tap only records a hit and shows the sprite; unlike a long press, it leaves isTouch
        // and the look-at point unchanged.
        RayCast(pos, false);

        if (touchSpriteController != null) {
            touchSpriteController.Touch(true, true, pos);
        }
    }

    /// <summary>
    /// Messages arrive as "Startx,y" to begin, "x,y" to move and "End" to finish. The method is an
    /// IEnumerator, so it works as a coroutine, for example when started through SendMessage.
    /// </summary>
    IEnumerator LongPress(string stringPoint) {
        if (stringPoint == "End") {
            if (touchSpriteController != null) {
                touchSpriteController.Touch(false, false, Vector3.zero);
            }
            // Touches stay active for 2 s after release before they are cleared and the weight
            // starts falling, unless a new long press has started meanwhile.
            float endTime = Time.time;
            yield return new WaitForSeconds(2.0f);
            // A Start received at or after the End time cancels this cleanup, and isTouch stays
            // true.
            if (longPressStartTime >= endTime) yield break;
            RemoveAll();
            isTouch = false;
            yield break;
        }
        bool start = stringPoint.StartsWith("Start");
        // For example, "Start0.4,0.6" becomes "0.4,0.6" and is then parsed like a move.
        if (start) { stringPoint = stringPoint.Substring("Start".Length); }
        string[] values = stringPoint.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        if (values.Length != 2 || !float.TryParse(values[0], out x) || !float.TryParse(values[1], out y)) {
            yield break;
        }
        ApplyOrientation(ref x, ref y);
        Vector3 position = new Vector3(x, y, 0);
        // Only the start raycasts and stamps the time; moves update just the sprite and the
        // look-at point.
        if (start) { 
            RayCast(position, true); 
            longPressStartTime = Time.time;
        }
        if (touchSpriteController != null) {
            touchSpriteController.Touch(true, false, position);
        }
        SetLookAt(position);
        isTouch = true;
    }

    void SetLookAt(Vector3 position) {
        float depth = 3.5f;
        if (animators != null) {
            // The look-at point is set at seven eighths of the distance from the camera to the
            // first dancer; for example, 4 units gives 3.5.
            depth = Vector3.Distance(animators[0].transform.position, Camera.main.transform.position) * 7 / 8;
        }
        position.z = depth;
        // A viewport point with z as depth maps to the world point that far in front of the
        // camera.
        lastLookAtWork = Camera.main.ViewportToWorldPoint(position);
        // At weight 0 the target jumps straight to the touch point. Otherwise each call moves it
        // 20% of the way there, which smooths the head's motion.
        if (weight == 0) {
            lastLookAt = lastLookAtWork;
        } else {
            lastLookAt = Vector3.Lerp(lastLookAt, lastLookAtWork, 0.2f);
        }
    }

    bool RayCast(Vector3 touchPosition, bool isLongPress) {
        Ray ray = Camera.main.ViewportPointToRay(touchPosition);
        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit)) {
            return false;
        }
        var part = hit.collider.transform;
        // A hit on the root itself is ignored, and the hit must belong to this object's hierarchy,
        // which needs this component on the root.
        if (part == part.root) {
            return false;
        }
        if (part.root != base.transform) {
            return false;
        }
        // Climbs to the root's direct child; a collider on Root/Body/Arm/Hand resolves to Body.
        while (part.parent != part.root) {
            part = part.parent;
        }
        var partObject = part.gameObject;
        if (touchedObjects.Contains(partObject)) {
            RaycastHitData data = (RaycastHitData)touchedObjects[partObject];
            // A repeated long-press start on a part that is already long-pressed neither resets it
            // nor plays the sound again; an earlier tap's entry is replaced.
            if (isLongPress && data.longPress) {
                return true;
            }
            // A tap on a part under an active long press is ignored and does not replace the
            // entry.
            if (data.enabled && data.longPress) {
                return true;
            }
            touchedObjects.Remove(partObject);
        }
        touchedObjects.Add(partObject, new RaycastHitData(true, ray, hit, isLongPress));
        // The tap sound plays only when a new entry is stored, not for the ignored repeats above.
        SEManager.sharedInstance.SendMessage("Play", SEManager.SEID.Tap, SendMessageOptions.DontRequireReceiver);
        return true;
    }

}
