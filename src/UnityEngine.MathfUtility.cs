/*
 * Returns the fractional part with its sign kept: -2.75 gives -0.75.
 */
using UnityEngine;

public static class MathfUtility  {
    public static float Fractional(float f)
    {
        return f-((f < 0) ? Mathf.Ceil(f) : Mathf.Floor(f));
    }
}
