/*
 * Abstract base for paths that map a time t to a position. Subclasses implement GetPosition and
 * set isFinished and isLooped. ResetPath clears both flags and raises a one-shot reset flag. The
 * class also holds the wrap mode, drawing attributes, speed and a per-mode enable table, which
 * subclasses fill from their constructors.
 */
using System;
using UnityEngine;

///////////////////////////////////////////////////////////
// PathBase
//

public abstract class PathBase : MonoBehaviour
{
	[HideInInspector]
	public PathWrapMode wrap;
	public PathAttribute attribute;

	/// <summary>
	/// Gets the speed.
	/// </summary>
	/// <value>
	/// The speed ... (m/s)
	/// </value>
	[HideInInspector]
	public float speed = 1.0f;
	
	private PathWrapModeEnable m_PathWrapModeEnable = new PathWrapModeEnable ();

	public bool isFinished;
	public bool isLooped;

	public abstract Vector3 GetPosition (float t);

	private bool mIsReset;
	/// <summary>
	/// One-shot: returns true once after ResetPath, then false until the next reset.
	/// </summary>
	public bool isReset {
		get {
			var ret = mIsReset;
			if (ret) {
				mIsReset = false;
			}
			return ret;
		}
	}

	public virtual void ResetPath ()
	{
		isFinished = false;
		isLooped = false;
		mIsReset = true;
	}

	/// <summary>
	/// Floored modulo, in [0, b) for positive b even when a is negative. Mod(-1, 4) is 3, whereas
	/// -1 % 4 is -1.
	/// </summary>
	protected static float Mod (float a, float b)
	{
		return (a - Mathf.Floor (a / b) * b);
	}

	// ■ Accessor

	public PathWrapModeEnable pathWrapModeEnable {
		get {
			return m_PathWrapModeEnable;
		}
	}

	/// <summary>
	/// Flags map to modes in the order Enum.GetValues returns them. Fewer flags leave the later
	/// modes unchanged, and more flags than modes throw IndexOutOfRangeException.
	/// </summary>
	public void SetPathWrapModeEnable (params bool[] flags)
	{
		var modes = Enum.GetValues (typeof(PathWrapMode)) as PathWrapMode[];
		int index = 0;
		foreach (var flag in flags) {
			m_PathWrapModeEnable [modes [index]] = flag;
			index++;
		}
	}
}
