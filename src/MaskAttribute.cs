/*
 * Data-free attribute that marks a serialized field for a matching inspector drawer.
 */
using UnityEngine;

public class MaskAttribute : PropertyAttribute
{
}
