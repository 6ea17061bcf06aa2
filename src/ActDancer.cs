/*
 * Tracks how a dancer responds to raycast hits. HitDancer records either a tap or a long press,
 * but only while layer 0 of the Animator is in a state tagged "Dance" and is not in a transition.
 * A tap sets a flag that the isTap getter clears when it is read. A long press stays on until
 * ReleaseDancer is called or three Update calls pass with no further hit. Update also ends ragdoll
 * mode once getupTime has passed, and StartDancer sets that time after Appearance is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hit payload for HitDancer; only longPress is read here, and it chooses between a long press and
/// a tap.
/// </summary>
public struct RaycastHitData {
    public bool    enabled;
    public Ray      ray;
    public RaycastHit hit;
    public bool longPress;

    public RaycastHitData(bool enabled_, Ray ray_, RaycastHit hit_, bool longPress_) {
        enabled = enabled_;
        ray = ray_;
        hit = hit_;
        longPress = longPress_;
    }
}


public class ActDancer : MonoBehaviour {

    Vector3                     impact = Vector3.zero;
    float                       impactEndTime;
    Rigidbody                   impactTarget;
    Animator                    animator;
    RagdollHelper               ragdollHelper;
    float                       getupTime = float.PositiveInfinity;
    public bool isLongPress;
    /// <summary>
    /// Reading this returns the flag and clears it, so each tap is seen by only one read.
    /// </summary>
    public bool isTap {
        get {
            bool ret = mIsTap;
            mIsTap = false;
            return ret;
        }
    }
    /// <summary>
    /// Update calls left before isLongPress drops; 0 means no countdown is running.
    /// </summary>
    int releaseCount;
    bool mIsTap;


    void Awake() {
        animator = GetComponent<Animator>();
        ragdollHelper = GetComponent<RagdollHelper>();
    }


    void Update() {
        if (ragdollHelper != null) {
            // Time.time does not change within a frame, so a getupTime set to the current time in
            // StartDancer is first exceeded on a later frame.
            if (ragdollHelper.ragdolled && Time.time > getupTime) {
                ragdollHelper.ragdolled = false;
                getupTime = float.PositiveInfinity;
                // Returning here skips the long-press countdown for this frame.
                return;
            }
            else if (impactTarget != null && Time.time < impactEndTime) {
                impactTarget.AddForce(impact, ForceMode.VelocityChange);
            }
        }
        // Example: a long press sets releaseCount to 3, and with no further hits the third
        // counting Update brings it to 0 and clears isLongPress.
        if(releaseCount > 0) {
            if ((--releaseCount) == 0) {
                isLongPress = false;
            }
        }
    }


    IEnumerator StartDancer()
    {
        // Waits while Appearance stays enabled, then lets a ragdoll dancer get up; finishes at
        // once without a ragdoll helper.
        if (ragdollHelper != null) {
            Appearance appearance = this.GetComponent<Appearance>();
            if (appearance != null) {
                while(appearance.enabled){
                    yield return null;
                }
            }
            getupTime = Time.time;
        }
    }

    void HitDancer(RaycastHitData data) {
        bool isDancing = !animator.IsInTransition(0) && animator.GetCurrentAnimatorStateInfo(0).IsTag("Dance");
        if (!isDancing) {
            //Not ready yet
            return;
        }
        if (data.longPress) {
            isLongPress = true;
            releaseCount = 3;
        }
        else {
            mIsTap = true;
        }
    }

    void ReleaseDancer() {
        isLongPress = false;
        releaseCount = 0;
    }
}
