/*
 * Sphere whose center is shifted by a world-space offset; TailBone2 tests against that shifted
 * center, where the gizmo is drawn.
 */
using UnityEngine;

// 平たい面を上にして判定したい場合に使用する当たり判定
public class TailCollider3 : TailCollider
{
	public Vector3 offset = Vector3.zero;

    void OnDrawGizmosSelected()
    {
    	Gizmos.color = Color.cyan;
    	Gizmos.DrawWireSphere(transform.position + offset, lossyRadius); 
    }
}
