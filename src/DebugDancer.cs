/*
 * Each frame, held arrow keys shift the object by deltaMove on the world X/Z plane. Up and Down
 * move it along Z, and Right and Left move it along X.
 */
using UnityEngine;

public class DebugDancer : MonoBehaviour {
	public float deltaMove = 0.1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Every check edits this one copy before the single write-back, so opposite keys held
		// together cancel out.
		Vector3 position = transform.position;
		if (Input.GetKey(KeyCode.UpArrow)) {
			position.z += deltaMove;
		}
		if (Input.GetKey(KeyCode.DownArrow)) {
			position.z -= deltaMove;
		}
		if (Input.GetKey(KeyCode.RightArrow)) {
			position.x += deltaMove;
		}
		if (Input.GetKey(KeyCode.LeftArrow)) {
			position.x -= deltaMove;
		}
		transform.position = position;
	}
}
