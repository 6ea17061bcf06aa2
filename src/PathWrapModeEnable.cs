/*
 * Table of one bool per PathWrapMode, all false at construction. Entries are read and written by
 * mode or by raw index.
 */
using UnityEngine;
using System;

public class PathWrapModeEnable
{
	private bool[] m_Enable;
	public PathWrapModeEnable ()
	{
		var modeNames = Enum.GetNames (typeof(PathWrapMode));
		m_Enable = new bool[modeNames.Length];
		for (int i = 0; i < m_Enable.Length; i++) {
			m_Enable [i] = false;
		}
	}
	/// <summary>
	/// Uses the mode's integer value as the array index, so it relies on the values running from 0
	/// to count minus one.
	/// </summary>
	public bool this [PathWrapMode index] {
		get {
			return m_Enable [(int)index];
		}
		set {
			m_Enable [(int)index] = value;
		}
	}
	public bool this [int index] {
		get {
			return m_Enable [index];
		}
		set {
			m_Enable [index] = value;
		}
	}
}
