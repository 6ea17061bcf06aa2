/*
 * Deactivates itself at start unless a percentage roll passes, then turns to face the main camera
 * every frame.
 */
using UnityEngine;

public class Alcor : MonoBehaviour {
	public float probably = 33.0f;
	
	void Start () {
		// probably is a percent, so with 33 the object stays active about a third of the time.
		if(probably < Random.Range(0.0f, 100.0f)){
			gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		transform.rotation = Quaternion.LookRotation(Camera.main.transform.position - transform.position);
	}
}
