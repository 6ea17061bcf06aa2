/*
 * Appears without growing. It moves the object straight up to the first plane in the main camera's
 * frustum-plane array that an upward ray hits, then switches its RagdollHelper on. PerformUpdate
 * does nothing.
 */
using UnityEngine;

public class AppearanceRagdoll : AppearanceBase {
	private RagdollHelper ragdollHelper;
	
	public override void PerformPrepare () {
		transform.localScale = actualScale;
		ragdollHelper = GetComponent<RagdollHelper>();
		
		Plane[] camPlanes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
		
		Ray ray = new Ray(transform.position, Vector3.up);
		
		foreach(Plane plane in camPlanes){
			float distance;
			if(plane.Raycast(ray, out distance)){
				transform.position = ray.GetPoint(distance);
				ragdollHelper.ragdolled = true;
				break;
			}	
		}
	}
	
	public override void PerformUpdate () {
	}
}
