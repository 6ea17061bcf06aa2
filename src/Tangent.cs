/*
 * Serializable tangent vector with a Free, Flat or Linear type, which starts as Free. Clone is a
 * memberwise copy, and because both fields are value types the copy is independent of the
 * original.
 */
using UnityEngine;
using System;

[Serializable]
public class Tangent : ICloneable
{
	public Vector3 tangent;
	public Type type;

	public enum Type
	{
		Free,
		Flat,
		Linear
	}

	public Tangent (Vector3 tangent_)
	{
		tangent = tangent_;
		type = Type.Free;
	}

	public object Clone ()
	{
		return MemberwiseClone ();
	}
}
