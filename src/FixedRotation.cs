using UnityEngine;

/// <summary>
/// Keeps the world yaw within min..max degrees. The euler angles read back are 0 to 360.
/// </summary>
public class FixedRotation : MonoBehaviour {
	public float min;
	public float max;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		Vector3 euler = transform.rotation.eulerAngles;
		euler.y = Mathf.Clamp(euler.y, min, max);
		Debug.Log(euler);
		transform.rotation = Quaternion.Euler(euler);
	}
}
