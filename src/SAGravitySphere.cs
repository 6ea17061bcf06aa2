/*
 * Pulls every Rigidbody in the scene toward this object each physics step, with a spring-like pull
 * that grows with distance, using the mode from SAGravityItem.
 */
using UnityEngine;

[AddComponentMenu("SAKit/Utilities/GravitySphere")]
public class SAGravitySphere : SAGravityItem {
	
	
	public void FixedUpdate () {
		var rigidbodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
		var cpos=transform.position;
		for (var i = 0; i < rigidbodies.Length; ++i)
		{
			var rpos=rigidbodies[i].transform.position;
			
			var dist = Vector3.Distance(cpos, rpos);
			var dir = cpos-rpos;
			dir.Normalize();
			
			// spring force pulling towards the center.
			switch (gravityType) {
			case GravityType.Force:
				// Example: strength 9.81 at 1 unit adds 29.43 along dir; at the center, dir
				// normalizes to zero, so no force is applied.
				rigidbodies[i].AddForce(dir*(strength * Mathf.Max(0.0f, 3*dist)));
				break;
			case GravityType.Vecocity:
				rigidbodies[i].velocity = (rigidbodies[i].velocity + 0.1f*dir * (strength * Mathf.Max(0.0f, 3*dist)))/2;
				break;
			}
		}
	}
	
	public void OnDrawGizmos(){
		Gizmos.color = Color.white;
		// Editor hint only; strength 9.81 draws a radius of about 1.98.
		Gizmos.DrawWireSphere (transform.position, 1+strength*0.1f);
	}
}
