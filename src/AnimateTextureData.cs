using UnityEngine;

/// <summary>One step of AnimateTexture: a texture offset and how long it is held (0 or less ends the sequence).</summary>
[System.Serializable]
public class AnimateTextureData
{
	public Vector2 offset;
	public float time;
}
