/*
 * Picks one TextureSet when the object starts and puts its material on the first Renderer found in
 * this object or its children. The draw is random and weighted by ratio, but the first set is used
 * whenever Formation reports isFromMenu. A specular set also hands its material to a ScrollNormal
 * on the same object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class TextureSet
{
	public Material material;
	public bool isSpecular;
	/// <summary>
	/// Weight of the set in the random draw. A ratio of 0 is never drawn, because rand cannot turn
	/// negative on that set.
	/// </summary>
	public int ratio = 10;
}

public class ChangeTexture : MonoBehaviour, IMaterialCollection
{
	public TextureSet[] textureSets;

	/// <summary>
	/// Returns each set's material in array order. textureSets must not be null here.
	/// </summary>
	public Material[] materials {
		get {
			var ret = new List<Material> ();
			foreach (var textureSet in textureSets) {
				ret.Add (textureSet.material);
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

		// Where runs lazily in array order, so rand shrinks set by set until it turns negative.
		// With ratios 10 and 30 and rand 25, the first set leaves 15 and the second leaves -15, so
		// the second is picked.
		var draw = isFromMenu ? textureSets [0] : textureSets.Where (s => (rand -= s.ratio) < 0).FirstOrDefault ();

		// Nothing matches when rand reaches total, e.g. when every ratio is zero.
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
	}
}
