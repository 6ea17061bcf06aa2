/*
 * Only stores a dance name in a public field; it has no behavior of its own.
 */
using UnityEngine;

public class OverrideDance : MonoBehaviour {
    public string overrideDanceName;
}
