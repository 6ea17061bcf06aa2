/*
 * Merges bounds, treating a zero-size bounds as empty so its centre is not included.
 */
using UnityEngine;

public static class BoundsUtility
{
	public static Bounds EncapsulateExtension(this Bounds bounds, Bounds addBounds)
	{
		if (bounds.size == Vector3.zero)
		{
			return addBounds;
		}
		bounds.Encapsulate(addBounds);
		return bounds;
	}
}
