/*
 * Counts down life each frame. When it drops below zero, it starts the Destroy coroutine through
 * SendMessage, which fades the material's alpha from 1 to 0 over fadeDuration and then destroys
 * the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lite;

public class Firework : MonoBehaviour {
	public float life = 3;
	public float fadeDuration = 0.5f;
	bool isDead;

	// Use this for initialization
	void Start () {
		isDead = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Destroy sets isDead on its first step, so the countdown stops and the message is sent
		// only once.
		if (isDead) {
			return;
		}
		life -= Time.deltaTime;
		if (life < 0) {
			SendMessage("Destroy", fadeDuration);
		}
	}

	IEnumerator Destroy(float duration) {
		isDead = true;
		// Reading Renderer.material gives this renderer its own material instance, so the fade
		// does not change other objects that share the material.
		var material = GetComponent<Renderer>().material;
		var color = material.GetColor("_Color");
		var t = duration;
		while(t > 0) {
			t = Mathf.Max(t - Time.deltaTime, 0);
			// The alpha falls linearly; with a duration of 0.5, it is 0.5 after 0.25 s, whatever
			// the colour's starting alpha was. A duration of 0 skips the loop and destroys at
			// once.
			color.a = t / duration;
			material.SetColor("_Color", color);
			yield return null;
		}
		Destroy(gameObject);
	}
}
