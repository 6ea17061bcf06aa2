/*
 * Each frame sets the material's bump-map offset to a random horizontal value between 0 and 1,
 * with no vertical shift.
 */
using UnityEngine;

public class ScrollNormal : MonoBehaviour {

	public Material normalMaterial;
		
	void Update() {
		if( normalMaterial == null ) {
			return;
		}

		Vector2 offset = Vector2.zero;
		offset.x = Random.Range(0.0f, 1.0f);

		normalMaterial.SetTextureOffset("_BumpMap", offset);
	}
}
