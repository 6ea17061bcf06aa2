/*
 * Defines a component type that declares only a public parameterless constructor.
 */
using UnityEngine;

public class PathSelector : MonoBehaviour
{
	public PathSelector ()
	{
	}
}
