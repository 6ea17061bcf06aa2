/*
 * Serializable drawing settings for a path: an optional texture, line and handle colours (red and
 * yellow by default), and a width of 5.
 */
using UnityEngine;
using System;

[Serializable]
public class PathAttribute
{
	public Texture2D texture;
	public Color lineColor = Color.red;
	public Color handleColor = Color.yellow;
	public float width = 5f;
	
	public PathAttribute ()
	{
	}
}
