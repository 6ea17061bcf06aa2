/*
 * Moves this camera toward a point that lies distance toward the camera from the ground position
 * of followTarget, at a height of yOffset. It also aims the camera at lookAtTarget raised by
 * yOffset. followTarget is briefly dropped to y=0 and turned to face the camera, and is then
 * restored.
 */
using UnityEngine;
[AddComponentMenu("SAKit/Cameras/Follow Camera")]
public class SAFollowCamera : SAFbm {
	public Transform followTarget;
	public Transform lookAtTarget;
	[Range(0,2)]
	public float sensitiveness=0.1f;
	public float distance=5.0f;
	public float yOffset=1f;
	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
		if(followTarget!=null){
			var org_rot = followTarget.rotation;
			var org_pos=followTarget.position;
			followTarget.position=new Vector3( followTarget.position.x,0,followTarget.position.z);
			
			var from = transform.position;
			from.y = 0;
			followTarget.LookAt(from);
			
			var pos=followTarget.TransformPoint(new Vector3(0, yOffset, distance));
			followTarget.rotation=org_rot;
			followTarget.position=org_pos;
			// Slerp by deltaTime*sensitiveness eases the camera toward the goal; at 0.1 and 60
			// fps, each frame covers about 0.17% of the remaining path.
			transform.position=Vector3.Slerp(transform.position,pos,Time.deltaTime*sensitiveness);
		}	
		if(lookAtTarget!=null){
			var org_pos=lookAtTarget.position;
			var p=new Vector3(org_pos.x,lookAtTarget.position.y+yOffset,lookAtTarget.position.z);
			transform.LookAt(p);
		}
	}
	
}
