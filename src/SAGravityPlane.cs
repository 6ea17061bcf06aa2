/*
 * SAGravityItem holds the mode and strength shared by scene-wide attractors. SAGravityPlane uses
 * them each physics step to pull every Rigidbody in the scene vertically toward the height of the
 * plane.
 */
using UnityEngine;

public abstract class SAGravityItem : MonoBehaviour {
	public enum GravityType{
		Force,
		Vecocity
	}
	public GravityType gravityType;
	public float strength =9.81f;
}

[AddComponentMenu("SAKit/Utilities/GravityPlane")]
public class SAGravityPlane : SAGravityItem {
	public void FixedUpdate () {
		var rigidbodies=FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
	
		var target=transform.position;
		for (var i = 0; i < rigidbodies.Length; ++i)	{
			var rpos=rigidbodies[i].transform.position;
			target.x=rpos.x;
			target.z=rpos.z;
			// After x and z are copied, only the y gap remains, so the pull grows linearly; for
			// example, strength 9.81 at 2 units away gives 9.81*6 = 58.86.
			var dist=Vector3.Distance(target,rpos);
			var dir = target-rpos;
			dir.Normalize();	
			switch (gravityType) {
			case GravityType.Force:
				rigidbodies[i].AddForce(dir*(strength * Mathf.Max(0.0f, 3*dist)));				
				break;
			case GravityType.Vecocity:
				// Velocity mode replaces the velocity with the average of the old velocity and a
				// tenth of the pull.
				rigidbodies[i].velocity = (rigidbodies[i].velocity + 0.1f*dir * (strength * Mathf.Max(0.0f, 3*dist)))/2;
				break;
			}
		}
	}
	public void OnDrawGizmos(){
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube (transform.position, new Vector3(10,0.01f,10));
	}
	
}
