/*
 * Rotates this object by Euler angles (1, 5, 3) degrees every frame, so its speed depends on frame
 * rate.
 */
using UnityEngine;

public class RotateCube : MonoBehaviour
{
	public RotateCube ()
	{
	}


	void Start ()
	{
	}

	void Update ()
	{
		transform.Rotate (new Vector3 (1f, 5f, 3f));
	}
}
