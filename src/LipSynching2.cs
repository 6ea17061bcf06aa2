/*
 * Drives the same Dance-state mouth cycle as LipSynching. The ease rate and opening point are
 * exposed as interpolation and threshold. Both lip rotations are written on every LateUpdate
 * rather than only when the angle changes, so the lips are posed each frame even at rest.
 */
using UnityEngine;
using System.Linq;

public class LipSynching2 : MonoBehaviour
{
    public Transform upperLip;
    public Transform lowerLip;

    public bool isOpen;

    private Vector3 upperRotation;
    private Vector3 lowerRotation;

    public float rotation;

    public float maxAngle = 5f;
    
    public float interval = 1f;
    public float interpolation = 0.5f;
    /// <summary>
    /// Share of each cycle that stays closed: with 0.33 the mouth opens for the last two thirds of
    /// every interval.
    /// </summary>
    public float threshold = 0.33f;

    private Animator animator;

    private float time;

    private float[] buffer;
    private int index;

    /// <summary>
    /// Shared by all instances and rerolled between 0.8 and 1.5 on every LateUpdate of any
    /// instance, so each timer's rate varies frame to frame by that factor.
    /// </summary>
    static float random = 1f;
    static bool isNeedRandom;

    // Use this for initialization
    void Start()
    {
        if (upperLip != null)
        {
            upperRotation = upperLip.localRotation.eulerAngles;
        }
        if (lowerLip != null)
        {
            lowerRotation = lowerLip.localRotation.eulerAngles;
        }
        rotation = 0f;

        animator = GetComponent<Animator>();
        // Without an Animator the component disables itself, so LateUpdate, which reads animator
        // unconditionally, is no longer called.
        if (animator == null)
        {
            enabled = false;
        }

        buffer = Enumerable.Repeat(1f, 16).ToArray();
        index = 0;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        var state = animator.GetCurrentAnimatorStateInfo(0);
        if (state.IsName("Dance"))
        {
            buffer[index] = animator.speed;
            index = ++index & 15;
            var speed = buffer.Average();

            time += Time.deltaTime * speed * random;
            if (time > interval)
            {
                time -= Mathf.Floor(time / interval) * interval;
            }

            isOpen = (time / interval) > threshold;
        }
        else
        {
            isOpen = false;
        }

        if (isOpen)
        {
            OpenLip();
        }
        else
        {
            CloseLip();
        }

        var upper = Quaternion.Euler(upperRotation.x, upperRotation.y - rotation, upperRotation.z);
        var lower = Quaternion.Euler(lowerRotation.x, lowerRotation.y + rotation, lowerRotation.z);
        if (upperLip != null)
        {
            upperLip.transform.localRotation = upper;
        }
        if (lowerLip != null)
        {
            lowerLip.transform.localRotation = lower;
        }

        isNeedRandom = true;
        if (isNeedRandom)
        {
            isNeedRandom = false;
            random = Random.Range(0.8f, 1.5f);
        }
    }

    private void CloseLip()
    {
        rotation = Mathf.Lerp(rotation, 0f, interpolation);
        if (Mathf.Abs(rotation) < 0.001f)
        {
            rotation = 0f;
        }
    }

    private void OpenLip()
    {
        // With interpolation 0.5 the angle halves its gap each frame and snaps to maxAngle within
        // 0.001; 1 reaches it at once, 0 never moves.
        rotation = Mathf.Lerp(rotation, maxAngle, interpolation);
        if (Mathf.Abs(rotation - maxAngle) < 0.001f)
        {
            rotation = maxAngle;
        }
    }
}
