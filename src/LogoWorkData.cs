/*
 * Groups two widgets, a collider and a group number for serialization.
 */
using UnityEngine;

[System.Serializable]
public class LogoWorkData
{
	public UIWidget sprite;
	public UIWidget label;
	public Collider collider;
	public int	group;
}
