/*
 * Simulates one tail segment as a Verlet point kept at the child's distance, then turns this bone
 * toward that point. TailManager calls UpdateTail from LateUpdate. Each call optionally resets the
 * bone to its stored rotation, integrates stiffness, drag and spring, holds the point at a fixed
 * length, pushes it out of colliders and above y = 0, and then eases the rotation by ratio.
 */
using UnityEngine;

public class TailBone : MonoBehaviour
{
    public float lossyRadius {
    	get {
    		return radius * transform.lossyScale.x;
    	}
    }
	
	public Transform child;
	public TailCollider[] colliders;
	public float radius = 0.05f;
	public float groundRadius = 0.05f;
	public Vector3 boneAxis = new Vector3(-1f, 0, 0);
	public float stiffness = 0.01f;
	public float drag = 0.4f;
	public Vector3 spring = new Vector3(0, -0.0001f, 0);
	public float ratio = 0.01f;

	float length;
	
	[HideInInspector]
	public Quaternion localRotation;

	Vector3 current;
	Vector3 previous;
	Transform original;
	Transform trs;
	
    void Awake()
    {
    	trs = transform;
    	// Captures the rest rotation before any update changes it; TailSwing later overwrites this
    	// field.
    	localRotation = trs.localRotation;
    }
    
	void Start ()
	{
		// The length is measured once in world units, so later scale changes do not alter it.
		length = Vector3.Distance(trs.position, child.position);
		current = child.position;
		previous = child.position;
	}

 	public void UpdateTail(bool isPass)
	{
		// Time standing still moves nothing; the forces below are divided by the step squared.
		if (Time.deltaTime <= 0f) return;
		original = trs;

		// isPass keeps the rotation the animation produced; otherwise the bone is set back to the
		// stored localRotation before simulating.
		if (isPass){
			
		}else{
			// アニメーションを無効にして行列更新
			trs.localRotation = Quaternion.identity * localRotation;
		}
		
		// Verlet
		float dt = Time.deltaTime;
		float dt2 = dt*dt;
		
		Vector3 last = current;			// 現在の位置
		// Each force is divided by dt² here and multiplied back below, so every term acts as a
		// direct displacement. Working through the terms, the point keeps (1 - drag) of its last
		// step: with drag 0.4 it keeps 60%.
		Vector3 force = (trs.rotation * (boneAxis * stiffness))/dt2;
		force += (previous - current) * drag/dt2;
		force += spring/dt2;
		
		current = current - previous + current + force*dt2;
		// Projects the point back onto the sphere of radius length around this bone, which keeps
		// the segment length fixed.
		current = (current - trs.position).normalized*length + trs.position;

		float parentRadius = lossyRadius;
		float radii;
		
        foreach (TailCollider col in colliders){
            radii = parentRadius + col.lossyRadius;
            // An overlapping point is moved to the collider's surface plus this bone's radius,
            // then projected back to the segment length.
            if (Vector3.Distance(current, col.transform.position) <= radii){
                Vector3 diff = current - col.transform.position;
                Vector3 normal = diff.normalized;
                current = col.transform.position + normal * radii;
                current = (current - trs.position).normalized*length + trs.position;
            }
        }
        
		// 地面より下に行かないように調整
		Vector3 groundPoint = current;
		// The ground is the world plane y = 0.
		groundPoint.y = 0f;
		
		radii = parentRadius + groundRadius;

        // With a lossy radius of 0.05 and groundRadius 0.05, a point at y 0.07 is lifted to 0.1
        // before being projected back.
        if (Vector3.Distance(current, groundPoint) <= radii){
            Vector3 diff = current - groundPoint;
            Vector3 normal = diff.normalized;
            current = groundPoint + normal * radii;
            current = (current - trs.position).normalized*length + trs.position;
        }

		// previous takes the position from before integration, so corrections from the constraints
		// count as motion in the next step.
		previous = last;
		
		// 追従する親の回転を計算
		Vector3 direction = trs.TransformDirection(boneAxis);

		// The rotation that turns the bone's world axis toward the simulated point, applied on top
		// of the current rotation, gives the target.
		Quaternion q = Quaternion.FromToRotation(direction, current-trs.position);
		Quaternion targetRotation = q*trs.rotation;
		// original is this same transform; ratio 0.01 moves it 1% of the way toward the target per
		// call.
		original.rotation = Quaternion.Slerp(original.rotation, targetRotation, ratio);
	}
	
    void OnDrawGizmos ()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(current, lossyRadius);
    }	
}
