/*
 * Serializable pair of an angle in degrees (0 to 90) and a normalized radius (0 to 1).
 */
using UnityEngine;
using System;

[Serializable]
public class ControlPoint {
    [Range(0, 90)]
    public float theta;
    [Range(0, 1)]
    public float radius = 0.5f;
}
