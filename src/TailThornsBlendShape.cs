/*
 * Animates several blend shapes as independent pulses. Each one eases toward a random weight in
 * min..max, then decays toward zero, while its own timer picks a new target every
 * intervalMin..intervalMax seconds. The optional rotationTarget is also spun every frame.
 */
using UnityEngine;

public class TailThornsBlendShape : MonoBehaviour
{
	public float acceleration = 0.5f;
	public float deceleration = 0.5f;	
	public float min = 50.0f;
	public float max = 100.0f;
	public float intervalMin = 0.0f;
	public float intervalMax = 0.1f;
	public SkinnedMeshRenderer meshRenderer;
	public int[] indices;
	public Transform rotationTarget;
	public float rotationSpeed = 1.0f;
	public Vector3 rotationAxis = Vector3.right;
	
	float[] targetWeights;
	float[] timer;
	bool[] isDeceleration;

	// Use this for initialization
	void Start () {
		// Disabling stops Update, but the arrays below are still built.
		if (meshRenderer == null){
			enabled = false;
		}	
		
		targetWeights = new float[indices.Length];
		timer = new float[indices.Length];
		isDeceleration = new bool[indices.Length];
		for (int i = 0; i< targetWeights.Length; ++i){
			targetWeights[i] = Random.Range(min, max);
			timer[i] = Random.Range(intervalMin, intervalMax);
			isDeceleration[i] = false;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		for (int i = 0; i< targetWeights.Length; ++i){
			
			timer[i] -= Time.deltaTime;
			// The timer restarts a pulse whether or not the decay has finished.
			if (timer[i] < 0.0f){
				targetWeights[i] = Random.Range(min, max);
				timer[i] = Random.Range(intervalMin, intervalMax);
				isDeceleration[i] = false;
			}
			
			float weight = meshRenderer.GetBlendShapeWeight(indices[i]);
		
			if (!isDeceleration[i]){
				// With acceleration 0.5, a weight of 0 chasing 80 goes 40, 60, 70 and so on.
				weight = Mathf.Lerp(weight, targetWeights[i], acceleration);
				float diff = targetWeights[i] - weight;
				// Squared distance under 0.1 means within about 0.32; the weight then snaps to the
				// target and starts decaying.
				if (diff * diff < 0.1f){
					weight = targetWeights[i];
					isDeceleration[i] = true;
				}
			}else{
				weight = Mathf.Lerp(weight, 0, deceleration);
				float diff = 0.0f - weight;
				if (diff * diff < 0.1f){
					// The same threshold snaps a decaying weight to exactly zero.
					weight = 0;
				}
			}
			meshRenderer.SetBlendShapeWeight(indices[i], weight);			
		}
		
		if (rotationTarget != null){
			// Rotate turns by rotationSpeed degrees per frame, so the spin rate follows the frame
			// rate.
			rotationTarget.Rotate(rotationAxis, rotationSpeed);
		}
		
	}
}
