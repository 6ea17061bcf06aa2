/*
 * Builds one material at start and assigns it as the shared material of the first Renderer in this
 * object or its children. Its shader is the diffuse or specular one, and its texture comes from a
 * set drawn at random from textureSets, weighted by ratio. Specular sets also receive the
 * shininess values and normalMap, and the material is handed to ScrollNormal. The material belongs
 * to this component and is destroyed in OnDestroy.
 */
using UnityEngine;
using System;
using System.Linq;

[Serializable]
public class TextureSet1
{
	public Texture2D mainTex;
	public bool isSpecular;
	public int ratio = 10;
}

public class ChangeTexture1 : MonoBehaviour
{
	public Shader shaderDiffuse;
	public Shader shaderSpecular;

	public Texture2D normalMap;

	public TextureSet1[] textureSets;

	private Material m_Material;

	/// <summary>
	/// These three values are written to _Shininess, _ShininessDiff and _ShininessSpec, but only
	/// when a specular set is drawn.
	/// </summary>
	public float shininess = 0.078125f;
	public float shininessDiff = 3f;
	public float shininessSpec = 7f;

	/// <summary>
	/// The first call fixes the shader. Later calls return the cached material whatever isSpecular
	/// is, and Start calls this once.
	/// </summary>
	Material GetMaterial (bool isSpecular)
	{
		if (m_Material == null) {
			m_Material = new Material (isSpecular ? shaderSpecular : shaderDiffuse);
			// HideAndDontSave keeps the material out of the hierarchy and out of scene saves, so
			// OnDestroy destroys it.
			m_Material.hideFlags = (HideFlags.HideAndDontSave);
		}
		return (m_Material);
	}

	void OnDestroy ()
	{
		if (m_Material != null) {
			Destroy (m_Material);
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

		// Same weighted draw as in ChangeTexture, but with no menu override.
		var draw = textureSets.Where (s => (rand -= s.ratio) < 0).FirstOrDefault ();

		if (draw == null) {
			return;
		}

		var material = GetMaterial (draw.isSpecular);

		material.SetTexture ("_MainTex", draw.mainTex);
		if (draw.isSpecular) {
			material.SetFloat ("_Shininess", shininess);
			material.SetFloat ("_ShininessDiff", shininessDiff);
			material.SetFloat ("_ShininessSpec", shininessSpec);
			material.SetTexture ("_BumpMap", normalMap);
			var scroll = GetComponent<ScrollNormal> ();
			if (scroll != null) {
				scroll.normalMaterial = material;
			}
		}
		renderer.sharedMaterial = material;
	}
}
