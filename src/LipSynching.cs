/*
 * Opens and closes two lip transforms in a repeating cycle while the base Animator layer is in the
 * Dance state. A phase timer advances by frame time times the mean Animator speed of the last 16
 * frames and a random factor. The mouth opens past a third of each interval. The eased angle turns
 * the upper lip by minus and the lower lip by plus around y from their starting rotations.
 */
using UnityEngine;
using System.Linq;

public class LipSynching : MonoBehaviour
{
    public Transform upperLip;
    public Transform lowerLip;

    public bool isOpen;

    private Vector3 upperRotation;
    private Vector3 lowerRotation;

    private float rotation;
    private float lastRotation;

    public float maxAngle = 5f;
    
    public float interval = 1f;

    private Animator animator;

    private float time;

    private float[] buffer;
    private int index;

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
        lastRotation = rotation;

        animator = GetComponent<Animator>();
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
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("Dance"))
        {
            buffer[index] = animator.speed;
            // Masking with 15 wraps the ring index, 15 + 1 becoming 0, so the 16 slots always hold
            // the latest speeds.
            index = ++index & 15;
            var speed = buffer.Average();

            time += Time.deltaTime * speed * random;
            if (time > interval)
            {
                // Drops whole cycles: with interval 1 and time 2.3, time becomes 0.3.
                time -= Mathf.Floor(time / interval) * interval;
            }

            isOpen = (time / interval) > 0.33f;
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

        // Transforms are written only while the angle changes, so once it settles at 0 or maxAngle
        // this component stops setting the lip rotations.
        if (lastRotation != rotation)
        {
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
        }

        lastRotation = rotation;

        isNeedRandom = true;
        if (isNeedRandom)
        {
            isNeedRandom = false;
            random = Random.Range(0.8f, 1.5f);
        }
    }

    private void CloseLip()
    {
        rotation = Mathf.Lerp(rotation, 0f, 0.5f);
        if (Mathf.Abs(rotation) < 0.001f)
        {
            rotation = 0f;
        }
    }

    private void OpenLip()
    {
        // Lerp by 0.5 halves the gap each frame: from 0 toward 5 it goes 2.5, 3.75, 4.375, and
        // snaps to 5 once within 0.001.
        rotation = Mathf.Lerp(rotation, maxAngle, 0.5f);
        if (Mathf.Abs(rotation - maxAngle) < 0.001f)
        {
            rotation = maxAngle;
        }
    }
}
