using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the facing shows without entering play mode.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("SAKit/Utilities/Always look at camera")]
public class SACameraBuilboard : MonoBehaviour {
	public Camera cam;
	// Use this for initialization
	void Start () {
		if(!cam)
			cam=Camera.main;
	}
	// Update is called once per frame
	void Update () {
		this.gameObject.transform.LookAt(cam.transform);
	}
}
