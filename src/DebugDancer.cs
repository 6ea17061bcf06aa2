using UnityEngine;

/// <summary>
/// Editor helper: the arrow keys move this object on the XZ plane by deltaMove per frame.
/// </summary>
public class DebugDancer : MonoBehaviour {
	public float deltaMove = 0.1f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 t = transform.position;
		if (Input.GetKey(KeyCode.UpArrow)) {
			t.z += deltaMove;
		}
		if (Input.GetKey(KeyCode.DownArrow)) {
			t.z -= deltaMove;
		}
		if (Input.GetKey(KeyCode.RightArrow)) {
			t.x += deltaMove;
		}
		if (Input.GetKey(KeyCode.LeftArrow)) {
			t.x -= deltaMove;
		}
		transform.position = t;
	}
}
