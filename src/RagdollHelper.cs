using UnityEngine;
using System.Collections.Generic;

public class RagdollHelper : MonoBehaviour {

	//Using a state machine is a very nice way of managing the state of a game character
	//you can find out more about state machines here: http://www.yoyogames.com/tutorials/game-maker/finite-state-machines
	//This particular state machine uses an enum to declare its states but a more complex system would use
	//classes that inherit from a state interface for each state to manage complex states.
	private enum RagdollState
	{
		animated, //Mecanim is fully in control
		ragdolled, //Mecanim turned off, physics controls the ragdoll
		blendToAnimator //Mecanim in control, but LateUpdate() is used to partially blend in the last ragdolled pose
	}

	//strore the ragdoll state
	private RagdollState state = RagdollState.animated;		

	//Declaring these variables here saves the engine the job of having to destroy and re-allocate them each frame
	private Vector3 ragdolledHipPosition,ragdolledHeadPosition,ragdolledFeetPosition;

	//How long the last ragdolled pose is blended into the Mecanim pose
	public float ragdollToMecanimBlendTime = 0.5f;
	/// <summary>
	/// Added to ragdollingEndTime, this is the window after ragdolling ends during which LateUpdate
	/// keeps moving the root under the ragdolled hips.
	/// </summary>
	private float mecanimToGetUpTransitionTime = 0.05f;

	/// <summary>
	/// Starts far in the past so no time comparison treats the character as having just left
	/// ragdoll.
	/// </summary>
	private float ragdollingEndTime = -100; //Time when ragdolling was ended

	/// <summary>
	/// One child transform and the world pose it held at the moment ragdolling ended, used as the
	/// blend source.
	/// </summary>
	public class BodyPart{
		public Transform transform;
		public Vector3 storedPosition;
		public Quaternion storedRotation;
	}
	private BodyPart[] bodyParts;
	private Animator animator;
	//Public property to turn on and off ragdoll
	public bool ragdolled {
		get{
			// Both ragdolled and blendToAnimator count as ragdolled, so setting true during the
			// blend back does nothing.
			return state!=RagdollState.animated;
		} set {
			// Each branch only acts from one state, so repeated sets with the same value are
			// ignored.
			if (value==true)
				//if we are turning the ragdoll ON and it wasn't already in ragdoll state
				if (state==RagdollState.animated) { //Disables mecanim and enables ragdoll
					// Physics must drive the bodies before Mecanim stops writing bone transforms.
					setKinematic(false);
					animator.enabled = false;
					state = RagdollState.ragdolled;
				}
			if (value==false)
				//if we are turning the mecanim ON and ragdoll was already turned ON
				if (state==RagdollState.ragdolled) { //Disables ragdoll and enables mecanim
					setKinematic(true);
					// Taken before the pose is stored, this marks the start of both the root-snap
					// window and the blend.
					ragdollingEndTime = Time.time; //Store the time when ragdolling ended
					animator.enabled = true;					
					
					state = RagdollState.blendToAnimator;

					// The pose must be captured now, before the re-enabled Animator overwrites the
					// transforms on its next update.
					foreach (BodyPart b in bodyParts){
						b.storedRotation = b.transform.rotation;
						b.storedPosition = b.transform.position;
					}
					
					// Feet position is the midpoint of both toe bones; with a rig lacking toe
					// bones GetBoneTransform returns null and this throws.
					ragdolledFeetPosition = 0.5f*(animator.GetBoneTransform(HumanBodyBones.LeftToes).position+animator.GetBoneTransform(HumanBodyBones.RightToes).position);
					ragdolledHeadPosition = animator.GetBoneTransform(HumanBodyBones.Head).position;
					ragdolledHipPosition = animator.GetBoneTransform(HumanBodyBones.Hips).position;
					
					// Hips facing up (positive forward.y) means the body lies on its back.
					if (animator.GetBoneTransform(HumanBodyBones.Hips).forward.y>0)
					{
						animator.SetBool("triggerGetUpFromBack", true);
					}
					else
					{
						animator.SetBool("triggerGetUpFromBelly", true);
					}
				}
		}
	}

	void setKinematic(bool newValue) {
		// Collected on every call, so rigidbodies added under the character later are included.
		Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rb in bodies) {
			rb.isKinematic = newValue;
		}
	}


	void Awake () {
		Debug.Log("RagdollHelper:Awake");
		// Starts in animated state, so physics must not move the bones yet.
		setKinematic(true);
		// Includes this object's own transform, which LateUpdate skips when blending.
		Transform[] transforms = GetComponentsInChildren<Transform>();
		var list = new List<BodyPart>();
		foreach (Transform t in transforms)
		{
			var b = new BodyPart();
			b.transform = t;
			list.Add(b);
		}
		bodyParts = list.ToArray();

		animator = GetComponent<Animator>();
	}

	void Start() {
		animator.SetBool("isRagdoll", true);
	}

	// We want to blend the last ragdolled pose into the mecanim controller pose
	// otherwise we see a "pop". This blending takes place in LateUpdate(),
	// after Mecanim has applied all of the animations and updated the ragdolls transforms
	void LateUpdate() {
		//Blending takes place in LateUpdate() as we need to override any changes that happend during the Update() method
		if (state == RagdollState.blendToAnimator)
		{
			//if it is time to turn the ragdoll to mecanim
			if (Time.time <= ragdollingEndTime + mecanimToGetUpTransitionTime) { 
	        	//Assumes the ragdoll is in a stable position and generate a vector3 to represent this position
				Vector3 ragdollHipOffset = ragdolledHipPosition - animator.GetBoneTransform(HumanBodyBones.Hips).position;

				//the root position that puts the animated hips where the ragdolled hips are
				Vector3 newRootPosition = transform.position + ragdollHipOffset;

				//raycast down to find the ground below, ignoring the character's own colliders
				RaycastHit[] hits = Physics.RaycastAll(new Ray(newRootPosition, Vector3.down));
				// If no ray hits anything but the character, the root lands at y = 0.
				newRootPosition.y = 0;
				bool isGround = false;
				foreach (RaycastHit hit in hits) {
					// The ray starts inside the character, so its own colliders are skipped and
					// the highest other hit is the ground, even below y = 0.
					if (!hit.transform.IsChildOf(transform)) {
						newRootPosition.y = isGround ? Mathf.Max(newRootPosition.y, hit.point.y) : hit.point.y;
						isGround = true;
					}
				}
				// Moving the root also moves the animated hips onto the ragdolled hip position.
				transform.position = newRootPosition;

				//generate a vector3 that goes from feet to head position
				Vector3 ragdolledDirection = ragdolledHeadPosition - ragdolledFeetPosition;
				// Only the horizontal heading counts, so the turn is about the vertical axis.
				ragdolledDirection.y = 0;
				
				//calculates the current vector from the midpoint of the upper arms to the head and sets the y-component to zero
				Vector3 animatedDirection = 0.5f* (animator.GetBoneTransform(HumanBodyBones.LeftUpperArm).position + animator.GetBoneTransform(HumanBodyBones.RightUpperArm).position);
				// The animated facing is measured from the upper-arm midpoint to the head, while
				// the ragdolled one uses feet to head.
				animatedDirection = animator.GetBoneTransform(HumanBodyBones.Head).position - animatedDirection;
				animatedDirection.y = 0;

				//eventually rotate this gameObject until to is is between the ragdolled feet and head vector and the current mecanim feet and head vector
				transform.rotation *= Quaternion.FromToRotation(animatedDirection.normalized, ragdolledDirection.normalized);
			}


			//calculates the middle step (from ragdoll to mecanim) y to blend in the ragdollPose
			float ragdollBlendAmount =  1.0f - (Time.time - ragdollingEndTime - mecanimToGetUpTransitionTime) / ragdollToMecanimBlendTime;
			
			// Stays 1 through the snap window, then falls linearly; with a 0.05 s window and 0.5 s
			// blend it is 0.5 at 0.3 s after ragdolling ends and 0 from 0.55 s on.
			ragdollBlendAmount = Mathf.Clamp01(ragdollBlendAmount);

			//lerps every bodypart-rotation and bodypart-position from the ragdolled pose to the Mecanim pose
			foreach (BodyPart b in bodyParts)
			{
				// The root was already placed above, so only the bones are blended.
				if (b.transform!=transform) { //this if statement escapes the first bodypart that is this gameObject. 
											 //Reason: we don't want to change this gameobjects transform to the mid-between-pose transform

					//if this bodypart is the hipbone (root of the ragdoll) we are going to lerp its position to the mid-between-pose position
					if (b.transform==animator.GetBoneTransform(HumanBodyBones.Hips)) {
						// Only the hip position is blended; other bones follow through their
						// parents and blended rotations.
						b.transform.position = Vector3.Lerp(b.transform.position, b.storedPosition, ragdollBlendAmount);
					}
					//every bodypart is going to be lerped to the mid-between-pose position
					b.transform.rotation = Quaternion.Slerp(b.transform.rotation,b.storedRotation, ragdollBlendAmount);
				}
			}		
			
			// The blend finishes when the clamped amount reaches exactly 0, and the state returns
			// to animated.
			if (ragdollBlendAmount==0)
			{
				state = RagdollState.animated;
				return;
			}					
	 	}
	}
}
