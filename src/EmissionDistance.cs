/*
 * Emits count particles when the object moves farther than rate in one frame, or when a randomly
 * sped-up timer passes interval. Start disables the component when no ParticleSystem is present.
 */
using UnityEngine;

public class EmissionDistance : MonoBehaviour {
	public float rate = 1;
	public float interval = 1;
	public int count = 1;
	private Vector3 lastPosition;
	private ParticleSystem particle;
	private float time;
	// Use this for initialization
	void Start () {
		lastPosition = transform.position;
		time = 0;
		particle = GetComponent<ParticleSystem>();
		if (particle == null) {
			enabled = false;
			return;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The timer runs 1 to 2 times as fast as real time, so with interval 1, a timed burst
		// comes after roughly 0.5 to 1 second.
		time += Time.deltaTime * (1 + Random.value);
		Vector3 pos = transform.position;
		// Distance is measured from the previous frame only, because lastPosition is updated every
		// frame; slow movement spread over many frames never passes rate.
		var distance = Vector3.Distance(lastPosition, pos);
		if (distance > rate || time > interval) {
			particle.Emit(count);
			time = 0;
		}
		lastPosition = pos;
	}
}
