/*
 * Fires the animator's "triggerDown" on Tap only when the formation's offset, wrapped by
 * NumberOfSpecialFormation, equals target and the dancer count equals number.
 */
using UnityEngine;

public class TapSpecialize : MonoBehaviour {

    public int target;
    public int number;

    bool tapEnabled;

    Animator animator;

	// Use this for initialization
	void Start () {
		if (Formation.sharedInstance == null) return;
		if (Formation.sharedInstance.dancers == null) return;
		
        // With a modulus of 4, an offset of 6 gives 2, so target 2 would match.
        int offset = Formation.sharedInstance.offset % Formation.NumberOfSpecialFormation;
        int numberOfDancers = Formation.sharedInstance.dancers.Length;
        if (target != offset) return;
        if (number != numberOfDancers) return;

        animator = GetComponent<Animator>();
        // Without an Animator, tapEnabled stays false and Tap does nothing.
        if (animator == null) return;

        tapEnabled = true;
	}
	
    void Tap()
    {
        if (tapEnabled == false) return;
        animator.SetTrigger("triggerDown");
    }
}
