/*
 * Each frame moves the material's bump-map offset along a sine wobble plus a steady drift.
 */
using UnityEngine;

public class ScrollNormal2 : MonoBehaviour {
	
	public Material normalMaterial;
	public Vector2 randomMin = new Vector2(0.25f, 0.25f);
	public Vector2 randomMax = new Vector2(0.25f, 0.25f);
	public Vector2 amplitude = new Vector2(0.25f, 0.25f);
	public Vector2 progress= new Vector2(0.0f, 0.0f);

	private Vector2 lastOffset = Vector2.zero;
	private Vector2 lastProgress = Vector2.zero;
	
	void Update() {
		if( normalMaterial == null ) {
			return;
		}
		
		// Each phase grows by a random step per frame; with equal min and max, as in the defaults,
		// the step is fixed at 0.25.
		lastOffset.x += Random.Range(randomMin.x, randomMax.x);
		lastOffset.y += Random.Range(randomMin.y, randomMax.y);
		
		lastProgress += progress;
		Vector2 offset;
		// For example, a phase of 0.5 with amplitude 0.25 gives about 0.12, plus the accumulated
		// drift.
		offset.x = Mathf.Sin(lastOffset.x) * amplitude.x + lastProgress.x;
		offset.y = Mathf.Sin(lastOffset.y) * amplitude.y + lastProgress.y;
		
		normalMaterial.SetTextureOffset("_BumpMap", offset);
	}
}
