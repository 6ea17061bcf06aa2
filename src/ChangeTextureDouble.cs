/*
 * Fills the first two material slots of the first Renderer in this object or its children. The two
 * materials come from a set chosen at start, weighted by ratio, or the first set whenever
 * Formation reports isFromMenu. A specular set also gives its primary material to ScrollNormal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class TextureSetDouble
{
	public Material materialPrimary;
	public Material materialSecondary;
	public bool isSpecular;
	public int ratio = 10;
}

public class ChangeTextureDouble : MonoBehaviour, IMaterialCollection
{
	public TextureSetDouble[] textureSets;

	/// <summary>
	/// Holds two entries per set, primary then secondary, so 3 sets give 6 materials.
	/// </summary>
	public Material[] materials {
		get {
			var ret = new List<Material> ();
			foreach (var textureSet in textureSets) {
				ret.Add (textureSet.materialPrimary);
				ret.Add (textureSet.materialSecondary);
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

		// The drawn pair needs two slots, so a renderer with fewer than two materials is left
		// untouched.
		if (renderer.sharedMaterials.Length < 2) {
			return;
		}


		int total = textureSets.Select (s => s.ratio).Sum ();
		int rand = (int)(UnityEngine.Random.value * total);

		var isFromMenu = Formation.sharedInstance.isFromMenu;

		var draw = isFromMenu ? textureSets [0] : textureSets.Where (s => (rand -= s.ratio) < 0).FirstOrDefault ();

		if (draw == null) {
			return;
		}

		var material = draw.materialPrimary;
		if (draw.isSpecular) {
			var scroll = GetComponent<ScrollNormal> ();
			if (scroll != null) {
				scroll.normalMaterial = material;
			}
		}
		// The primary goes to slot 0 and the secondary to slot 1. Only the primary was passed to
		// ScrollNormal.
		renderer.materials = new Material[]{ material, draw.materialSecondary };
	}
}
