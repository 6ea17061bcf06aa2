/*
 * Bobs the object's local Y along a sine wave around height, with amplitude amp, capped at limitY.
 * Each frame the phase advances by deltaTime times a random factor between min and max.
 */
using UnityEngine;

public class Fly : MonoBehaviour {
	public float frequency = 1;
	public float amp = 1;
	public float height = 0;
	public float min = 1;
	public float max = 1;
	public float limitY = 2;

	float time = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		Vector3 p = transform.localPosition;
		p.y =  amp * Mathf.Sin(time * frequency * Mathf.PI * 2) + height;
		// With amp 1 and height 0, a limitY of 0.5 flattens the top of each wave at 0.5; the
		// default of 2 never cuts in.
		p.y = Mathf.Min(p.y, limitY);
		transform.localPosition = p;
		time += Time.deltaTime * Random.Range(min, max);
	}
}
