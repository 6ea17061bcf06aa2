/*
 * Same Verlet tail segment as TailBone, but its length follows the x scale, it handles three
 * collider kinds, the ground check is optional and the gizmo color can be set. TailManager2 calls
 * UpdateTail from LateUpdate. Each call integrates the point, applies every collider in turn,
 * applies the ground check if enabled and then eases the bone toward the point.
 */
using UnityEngine;

public class TailBone2 : MonoBehaviour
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
	/// <summary>
	/// The color of the sphere drawn in the editor.
	/// </summary>
	public Color colorGizmos = Color.yellow;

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
    	// Stores the rest rotation that a non-pass update restores.
    	localRotation = trs.localRotation;
    }
    
	void Start ()
	{
		// Length is divided by the x scale, and each update multiplies it by the x scale of then,
		// so the segment follows later scale changes.
		length = Vector3.Distance(trs.position, child.position)/ trs.lossyScale.x;
		current = child.position;
		previous = child.position;
	}

 	public void UpdateTail(bool isPass)
	{
		// Time standing still moves nothing; the forces below are divided by the step squared.
		if (Time.deltaTime <= 0f) return;
		original = trs;

		// isPass keeps the animated rotation; otherwise the stored rest rotation is reapplied
		// first.
		if (isPass){
			
		}else{
			// アニメーションを無効にして行列更新
			trs.localRotation = Quaternion.identity * localRotation;
		}
		
		// Verlet
		float dt = Time.deltaTime;
		float dt2 = dt*dt;
		// A length of 0.5 stored at scale 1 becomes 1.0 if the x scale later grows to 2.
		float worldLength = length * trs.lossyScale.x;
		
		Vector3 last = current;			// 現在の位置
		// The division by dt² is undone at the integration step; the point keeps (1 - drag) of its
		// previous step, for example 60% with drag 0.4.
		Vector3 force = (trs.rotation * (boneAxis * stiffness))/dt2;
		force += (previous - current) * drag/dt2;
		force += spring/dt2;
		
		current = current - previous + current + force*dt2;
		// Holds the point on the sphere of radius worldLength around this bone.
		current = (current - trs.position).normalized*worldLength + trs.position;

		float parentRadius = lossyRadius;
		float radii;

        foreach (TailCollider col in colliders){
        	// TailCollider3 and TailCollider2 derive from TailCollider, so the derived types are
        	// tested first and the base case handles everything else.
        	TailCollider3 col3 = col as TailCollider3;
        	if (col3 != null){
				radii = col3.lossyRadius + parentRadius;
				// 球が入らないように
				Vector3 col3pos = col3.transform.position + col3.offset;

	            if (Vector3.Distance(current, col3pos) <= radii){
	                Vector3 diff = current - col3pos;
	                Vector3 normal = diff.normalized;
	                current = col3pos + normal * radii;
	                current = (current - trs.position).normalized*worldLength + trs.position;
	            }
	        }
            else {
        	TailCollider2 col2 = col as TailCollider2;
        	if (col2 != null){
				// TailCollider2 keeps the point inside: with a collider radius of 1.0 and a bone
				// radius of 0.05, a point 1.2 away is pulled back to 0.95.
				radii = col2.lossyRadius - parentRadius;
				// 球が入るように

	            if (Vector3.Distance(current, col2.transform.position) >= radii){
	                Vector3 diff = current - col2.transform.position;
	                Vector3 normal = diff.normalized;
	                current = col2.transform.position + normal * radii;
	                current = (current - trs.position).normalized*worldLength + trs.position;
	            }            	
            }else{
				// A plain TailCollider pushes the point out to the sum of both radii.
				radii = col.lossyRadius + parentRadius;
				// 球が入らないように

	            if (Vector3.Distance(current, col.transform.position) <= radii){
	                Vector3 diff = current - col.transform.position;
	                Vector3 normal = diff.normalized;
	                current = col.transform.position + normal * radii;
	                current = (current - trs.position).normalized*worldLength + trs.position;
	            }            	
            }
            }


        }
        
        // A groundRadius of zero or less turns off the ground check.
        if (groundRadius > 0.0f){
			// 地面より下に行かないように調整
			Vector3 groundPoint = current;
			// The ground is the world plane y = 0.
			groundPoint.y = 0f;
			
			radii = parentRadius + groundRadius;

	        if (Vector3.Distance(current, groundPoint) <= radii){
	            Vector3 diff = current - groundPoint;
	            Vector3 normal = diff.normalized;
	            current = groundPoint + normal * radii;
	            current = (current - trs.position).normalized*worldLength + trs.position;
	        }
        }

		// previous takes the pre-integration position, so constraint corrections carry into the
		// next step's motion.
		previous = last;
		
		// 追従する親の回転を計算
		Vector3 direction = trs.TransformDirection(boneAxis);

		Quaternion q = Quaternion.FromToRotation(direction, current-trs.position);
		Quaternion targetRotation = q*trs.rotation;
		// original is this transform; ratio sets the fraction of the way moved toward the target
		// each call.
		original.rotation = Quaternion.Slerp(original.rotation, targetRotation, ratio);
	}
	
    void OnDrawGizmos ()
    {
        Gizmos.color = colorGizmos;

        Vector3 pos = current;
        // Outside play mode current has never been simulated, so the child's position is drawn
        // instead.
        if (!Application.isPlaying) pos = child.position;

        Gizmos.DrawWireSphere(pos, lossyRadius);
    }	
}
