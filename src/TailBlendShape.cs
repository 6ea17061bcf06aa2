/*
 * Drives one blend shape from how far the target sinks below ground, smoothing the weight toward
 * that value each frame.
 */
using UnityEngine;

public class TailBlendShape : MonoBehaviour {

	public Transform target;	// 監視対象
	public int index;			// 対象のブレンドシェイプ番号
	public float ratio = 1.0f;
	public float interpolation = 0.5f;
	public float ground;
	public SkinnedMeshRenderer meshRenderer;

	float weight;

	// Use this for initialization
	void Start () {
		// Disabling here keeps Update from ever touching a missing renderer.
		if (meshRenderer == null){
			enabled = false;
			return;
		}
	}
	
	// Update is called once per frame
	void Update () {
		float targetWeight = 0.0f;

		Vector3 position = target.position;

		if (position.y < ground) {
			// With ground 0, target y -0.3 and ratio 100, the target weight is 30; the result is
			// clamped to 0..100.
			targetWeight = (Mathf.Clamp((ground - target.position.y)*ratio, 0.0f, 100.0f));
		}

		// Interpolation 0.5 moves the weight halfway toward the target each frame, so the easing
		// speed depends on the frame rate.
		weight = Mathf.Lerp (weight, targetWeight, interpolation);

		meshRenderer.SetBlendShapeWeight(index, weight);
	}
}
