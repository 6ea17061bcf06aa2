/*
 * Turns off the renderers of this object and its active children at Start.
 */
using UnityEngine;

public class DisableRenderer : MonoBehaviour
{
	private void Start()
	{
		Renderer[] renderers = base.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in renderers)
		{
			renderer.enabled = false;
		}
	}
}
