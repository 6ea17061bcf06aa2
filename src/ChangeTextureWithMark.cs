/*
 * Chooses a set at start, weighted by ratio, or the first set whenever Formation reports
 * isFromMenu. It applies the set's body material to the first Renderer in this object or its
 * children. The set's mark material then goes to markProjector, and a specular set also passes its
 * body material to ScrollNormal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class TextureSetWithMark
{
	public Material material;
	public bool isSpecular;
	public int ratio = 10;
	public Material markMaterial;
}

public class ChangeTextureWithMark : MonoBehaviour, IMaterialCollection
{
	public TextureSetWithMark[] textureSets;
	public Projector markProjector;

	/// <summary>
	/// Interleaves each set's material with its markMaterial. A null markMaterial still takes a
	/// slot.
	/// </summary>
	public Material[] materials {
		get {
			var ret = new List<Material> ();
			foreach (var textureSet in textureSets) {
				ret.Add (textureSet.material);
				ret.Add (textureSet.markMaterial);
			}
			return ret.ToArray ();
		}
	}

	void Start ()
	{
		var renderer = GetComponentInChildren<Renderer> ();
		if (renderer == null || textureSets == null || textureSets.Length == 0) {
			return;
		}

		int total = textureSets.Select (s => s.ratio).Sum ();
		int rand = (int)(UnityEngine.Random.value * total);

		var isFromMenu = Formation.sharedInstance.isFromMenu;

		var draw = isFromMenu ? textureSets [0] : textureSets.Where (s => (rand -= s.ratio) < 0).FirstOrDefault ();

		if (draw == null) {
			return;
		}

		var material = draw.material;
		if (draw.isSpecular) {
			var scroll = GetComponent<ScrollNormal> ();
			if (scroll != null) {
				scroll.normalMaterial = material;
			}
		}
		renderer.material = material;

		// The body material is already applied at this point. A missing projector or mark material
		// therefore skips only the projector step.
		if (markProjector == null || draw.markMaterial == null) {
			return;
		}

		markProjector.material = draw.markMaterial;

	}
}
