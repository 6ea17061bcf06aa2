/*
 * A serializable snapshot of a transform's world position and rotation, taken when the object is
 * built.
 */
using UnityEngine;

[System.Serializable]
public class FixedCamera
{
		public Vector3 position;
		public Quaternion rotation;
	
		public FixedCamera (Transform transform)
		{
				position = transform.position;
				rotation = transform.rotation;
		}
}
