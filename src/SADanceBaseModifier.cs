/*
 * Drives a dancer's Animator speed on each action. Outside a Dance-tagged state the speed is reset
 * to 1. A long press makes the speed oscillate, and a tap is forwarded to TapSpecialize. Otherwise
 * the speed is the value, nudged ±5% to stay in phase with formation dancer 0. LateUpdate matches
 * the root back to a stored pose on each state change and drops an Idle dancer to y 0.
 */
using UnityEngine;


/// <summary>
/// Long-press oscillation settings: amplitude scales the speed, frequency is in cycles per second
/// of Time.time, iterator counts harmonics, and step is the gap between harmonic multipliers.
/// </summary>
[System.Serializable]
public class StopDanceParam
{
    public StopDanceParam(float amplitude_, float frequency_, int iterator_, float step_)
    {
        amplitude = amplitude_;
        frequency = frequency_;
        iterator = iterator_;
        step = step_;
    }

    public float amplitude;
    public float frequency;
    public int iterator;
    public float step;
}


[AddComponentMenu("SAKit/Modifiers/DanceBase")]
public class SADanceBaseModifier : SABaseModifier
{
	/// <summary>
	/// When above zero, only every (timesEveryUpdate+1)-th manager frame takes the incoming value,
	/// and the frames between decay the speed by deceleration down to decelerationLowerLimit.
	/// </summary>
	public int timesEveryUpdate = 0;
	public float deceleration = 0.03f;
	public float decelerationLowerLimit = 0.5f;
    public StopDanceParam stopParam = new StopDanceParam(1.0f, 5.0f, 3, 2.0f);

    public float gravity = -0.024f;

    //----------------------------------------
    //  状態
    //----------------------------------------
    private float lastSpeed;

    private AnimatorStateInfo lastState;

    private Animator animator;

    /// <summary>
    /// Pose the root is matched back to on entering Dance and pulled toward in Idle. Start copies
    /// the transform into it, replacing the Awake defaults.
    /// </summary>
    public Vector3 currentPosition;
    public Quaternion currentRotation;

    private float velocity = 0.0f;

    private TapSpecialize tapSpecialize;

    /// <summary>
    /// Setting it shows or hides every child Renderer and sets animator speed to 0 or 1. While it
    /// is hidden, SAPerformAction returns before changing speed.
    /// </summary>
    public bool isHidden
    {
        get {
            return mIsHidden;
        }
        set {
            mIsHidden = value;

            Renderer[] renderers = this.gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                renderer.enabled = !mIsHidden;
            }
            if (animator != null)
            {
                animator.SetSpeed(mIsHidden ? 0.0f : 1.0f);
            }
        }
    }
    private bool mIsHidden = false;

    //----------------------------------------
    //  関数
    //----------------------------------------

    
	public override void Awake ()
	{
		base.Awake ();
        animator = GetComponent<Animator>();
        currentPosition = Vector3.zero;
        currentRotation = Quaternion.Euler(0, 180f, 0f);

        tapSpecialize = GetComponent<TapSpecialize>();
    }
	public override void Start ()
	{
		base.Start ();
        currentPosition = transform.position;
        currentRotation = transform.rotation;
        // Seeding lastState keeps the first LateUpdate from treating the starting state as a
        // change.
        lastState = animator.GetCurrentAnimatorStateInfo(0);
    }
    
    void LateUpdate()
    {
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
        if (lastState.fullPathHash != state.fullPathHash)
        {
            Vector3 targetPosition = this.transform.position;
            Quaternion targetRotation = this.transform.rotation;

            float stateTime = state.length > 0 ? state.length : float.Epsilon;
            // MatchTarget finishes at normalized time 3/length, which is 3 seconds at speed 1. For
            // example, a 6-second state gives 0.5. A zero length becomes Epsilon so the division
            // stays defined.
            float matchTargetWeight = 3f / stateTime;

            targetPosition.y = 0;
            // Dance states return to the stored xz and rotation. Other states keep their current
            // xz. Every case is grounded at y 0.
            if (state.IsName("Dance"))
            {
                targetPosition.x = currentPosition.x;
                targetPosition.z = currentPosition.z;
                targetPosition.y = 0;
                targetRotation = currentRotation;
            }
            else if (state.IsName("Idle"))
            {
                velocity = 0f;
            }

            animator.MatchTarget(targetPosition, targetRotation,
            AvatarTarget.Root, new MatchTargetWeightMask(Vector3.one, 1.0f), 0.0f, matchTargetWeight);
        }

        if (state.IsName("Idle"))
        {
            Vector3 targetPosition = this.transform.position;
            // Gravity is negative, so the fall speeds up. Example from y 0.1 after Idle entry
            // clears velocity: y goes 0.1, 0.076, 0.028, then would reach -0.044, so it clamps to
            // 0 and velocity resets.
            if (targetPosition.y > 0)
            {
                targetPosition.y = targetPosition.y + velocity;
                velocity += gravity;
                if (targetPosition.y < 0)
                {
                    velocity = 0;
                    targetPosition.y = 0;
                }
            }
            Vector3 nextPosition = new Vector3(currentPosition.x, targetPosition.y, currentPosition.z);
            // Pulls xz toward currentPosition by at most 0.0001 units per frame.
            targetPosition = Vector3.MoveTowards(targetPosition, nextPosition, 0.0001f);
            this.transform.position = targetPosition;
        }

        lastState = state;
    }

	public override void SAPerformAction (GameObject go, float value)
	{
		if (timesEveryUpdate > 0) {
			// Example with timesEveryUpdate 2: frames 0, 3 and 6 store the value in lastSpeed.
			// Frames in between use the current speed minus deceleration, but only while the
			// stored speed exceeds the lower limit.
			if (manager.frame % (timesEveryUpdate + 1) > 0) {
				if (lastSpeed > decelerationLowerLimit) {
					value = Mathf.Max(animator.GetSpeed() - deceleration, decelerationLowerLimit);
				}
			}
			else {
				lastSpeed = Mathf.Max(value, 0);
			}
		}

		if (animator != null) {
            if (isHidden) return;

			bool transitioning = animator.IsInTransition(0);
            // Checks the tag, unlike LateUpdate's name checks. During a transition the dancer
            // counts as not dancing.
            bool isDance = !transitioning && animator.GetCurrentAnimatorStateInfo(0).IsTag("Dance");

            if (!isDance) {
				animator.SetSpeed(1.0f);
				return;
			}

            ActDancer actDancer = go.GetComponent<ActDancer>();
            if (actDancer != null && actDancer.isLongPress)
            {
                // With the defaults this sums sin(p) + sin(3p)/3 + sin(5p)/5, an odd-harmonic
                // series approximating a square wave. Playback therefore swings forward and
                // backward five cycles per second.
                float phase = Time.time * 2 * Mathf.PI * stopParam.frequency;
                float result = 0;
                float multiplier = 1;
                for (int i = 0; i < stopParam.iterator; ++i)
                {
                    result += Mathf.Sin(phase * multiplier) / multiplier;
                    multiplier += stopParam.step;
                }
                animator.SetSpeed(result * stopParam.amplitude);
            } else if (actDancer != null && actDancer.isTap && tapSpecialize != null) {
                // Only forwards the tap and leaves the speed unchanged.
                tapSpecialize.SendMessage("Tap", SendMessageOptions.DontRequireReceiver);
            } else 
            {
                // Dancer 0 is the phase reference, and on its own animator the ratio stays 1.
                Animator baseAnimator = Formation.sharedInstance.dancers[0].GetComponent<Animator>();
                float speedRatio = 1.0f;
    
                if (baseAnimator != null && baseAnimator != animator)
                {
                    AnimatorStateInfo baseState = baseAnimator.GetCurrentAnimatorStateInfo(0);
                    float baseAngle = baseState.normalizedTime * Mathf.PI * 2;
                    Vector3 basePos = new Vector3(
                             Mathf.Cos(baseAngle),
                             Mathf.Sin(baseAngle),
                             0);

                    AnimatorStateInfo myState = animator.GetCurrentAnimatorStateInfo(0);
                    float myAngle = myState.normalizedTime * Mathf.PI * 2;
                    Vector3 myPos = new Vector3(
                             Mathf.Cos(myAngle),
                             Mathf.Sin(myAngle),
                             0);

                    Vector3 diff = basePos - myPos;

                    float sqrMag = diff.sqrMagnitude;

                    // Both phases lie on the unit circle, so |diff|² = 2 − 2cos θ. This recovers θ
                    // as a fraction of one cycle.
                    float angleDiff = Mathf.Acos(1.0f - sqrMag / 2.0f) / Mathf.PI / 2;

                    // A positive z means this dancer leads by under half a cycle, so it slows to
                    // 0.95; otherwise it speeds up to 1.05. Example: reference 0.25 and self 0.30
                    // give z = sin 18° > 0, so the ratio is 0.95.
                    float sign = Mathf.Sign(Vector3.Cross(basePos, myPos).z);
                    
                    if (!(angleDiff < 0.00001f))
                    {
                        if (sign > 0)
                        {
                            speedRatio = 0.95f;
                        }
                        else
                        {
                            speedRatio = 1.05f;
                        }
                    }
                }

                animator.SetSpeed(!isDance ? 1.0f : Mathf.Max(value * speedRatio, 0));
            }
        }
	}
}
