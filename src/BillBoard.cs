/*
 * Each frame rotates the object toward a camera, or toward the main camera when none is set, in
 * edit mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BillBoard : MonoBehaviour {
	
	public Camera lookAtCamera;
	public bool XAxis;
	public bool YAxis;
	public bool ZAxis;
	
	public bool isSprite;

	Camera _lookAtCamera{ get { 
			if(lookAtCamera == null) lookAtCamera = Camera.main;
			return lookAtCamera;
		}
	}
	
	void Start () {
		if(lookAtCamera == null)	lookAtCamera = Camera.main;
	}
	
	void Update () {
		Vector3 v;
		Vector3 cameraPosition;
		cameraPosition= _lookAtCamera.transform.position;
		v = cameraPosition - transform.position;
		
		if(!XAxis)	v.x = 0;
		if(!YAxis)	v.y = 0;
		if(!ZAxis)	v.z = 0;
		
		// Axes whose flag is set lose their difference from the look direction, so with only YAxis
		// set the object turns horizontally toward the camera. isSprite points forward away from
		// the camera instead.
		transform.LookAt(transform.position + (cameraPosition - v - transform.position) * (isSprite ? -1.0f : 1.0f));
	}
}
