using UnityEngine;

/// <summary>
/// Keeps the world yaw within min..max degrees, read as the angle nearest the middle of that range.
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
		// The yaw is read within half a turn of the range's middle, so a range below zero holds too.
		float middle = (min + max) * 0.5f;
		euler.y = Mathf.Clamp(middle + Mathf.DeltaAngle(middle, euler.y), min, max);
		Debug.Log(euler);
		transform.rotation = Quaternion.Euler(euler);
	}
}
