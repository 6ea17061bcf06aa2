/*
 * Updates every TailBone2 in array order each LateUpdate, after animation, passing isPass true
 * when the parent animator's base layer is in Idle and ignorePass is off.
 */
using UnityEngine;

public class TailManager2 : MonoBehaviour
{
    public TailBone2[] tailBones;
    public bool ignorePass;

    Animator animator;
    Appearance appearance;

	// Use this for initialization
	void Start ()
    {
        animator = GetComponentInParent<Animator>();
        appearance = GetComponentInParent<Appearance>();
	}

    void LateUpdate()
    {
        bool isPass = false;
        // Without both an Animator and an Appearance, isPass stays false and each bone is reset to
        // its stored rotation.
        if (animator != null && appearance != null){
            isPass = (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && !ignorePass);
        }
    
        foreach (TailBone2 tailBone in tailBones) {
            tailBone.UpdateTail (isPass);
        }
    }
}
