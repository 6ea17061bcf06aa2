/*
 * Blue-gizmo sphere; TailBone2 keeps segment points inside it rather than outside.
 */
using UnityEngine;

// 内側に向けて（出られない）当たり判定
public class TailCollider2 : TailCollider
{
    void OnDrawGizmosSelected()
    {
    	Gizmos.color = Color.blue;
    	Gizmos.DrawWireSphere(transform.position, lossyRadius); 
    }
}
