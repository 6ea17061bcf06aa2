/*
 * This serializable record holds an Exchange, a Reverse and two vectors named original and
 * reference.
 */
using UnityEngine;

[System.Serializable]
public class NodeData
{
    public Exchange exchage;
    public Reverse reverse;
    public Vector3 original;
    public Vector3 reference;
}
