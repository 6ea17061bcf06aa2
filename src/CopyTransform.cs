/*
 * In LateUpdate, after Update has had a chance to move source, copies source's world position and
 * rotation onto this object. It also copies the local scale as a local value. source must be
 * assigned.
 */
using UnityEngine;

public class CopyTransform : MonoBehaviour
{
	public Transform source;

	public CopyTransform ()
	{
	}

	void Start ()
	{
	}

	void LateUpdate ()
	{
		transform.position = source.position;
		transform.rotation = source.rotation;
		transform.localScale = source.localScale;
		
	}

}
