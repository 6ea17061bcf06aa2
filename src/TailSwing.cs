/*
 * While the parent animator is in Idle and appearance.isOver is true, swings the tail bone's
 * stored rest rotation back and forth around an axis with a sine wave. TailBone applies that
 * stored rotation only when UpdateTail gets isPass false, which during Idle requires TailManager's
 * ignorePass.
 */
using UnityEngine;

[RequireComponent (typeof (TailBone))]
public class TailSwing : MonoBehaviour {

	TailBone  tailBone;
	Animator  animator;
	Appearance appearance;

    public Vector3 axis = new Vector3(0.0f, 0.0f, 1.0f);

    float t = 0.0f;
    Vector3 localRotation;
    
	public float amplitude = 1.0f;
    public float speedMin = 1.0f;
    public float speedMax = 1.0f;

	void Awake ()
	{
	}

	// Use this for initialization
	void Start ()
    {
        tailBone  = GetComponent<TailBone>();
		animator  = GetComponentInParent<Animator>();
		appearance = GetComponentInParent<Appearance>();

        // Read in Start, after TailBone's Awake has stored its rest rotation, and used as the
        // fixed center of the swing.
        localRotation = tailBone.localRotation.eulerAngles;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (animator == null || appearance == null) return;

     	if (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") == false) return;
    	if (appearance.isOver == false) return;
        
        // With amplitude 10 and axis (0, 0, 1), the z angle swings between -10 and +10 degrees
        // around its rest value.
        Vector3 swing = axis.normalized * Mathf.Sin(t) * amplitude;

        tailBone.localRotation = Quaternion.Euler(localRotation + swing);

        // The phase speed is drawn anew each frame from speedMin..speedMax, so the swing advances
        // unevenly.
        t += Time.deltaTime * Random.Range(speedMin, speedMax);
    }
}
