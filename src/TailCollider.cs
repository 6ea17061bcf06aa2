/*
 * Sphere collider for tail bones; its radius scales with the x scale only, and a green gizmo is
 * drawn when selected.
 */
using UnityEngine;

public class TailCollider : MonoBehaviour
{
	public float radius = 0.5f;
	
    public float lossyRadius {
    	get {
    		return radius * transform.lossyScale.x;
    	}
    }

    void OnDrawGizmosSelected()
    {
    	Gizmos.color = Color.green;
    	Gizmos.DrawWireSphere(transform.position, lossyRadius); 
    }
}
