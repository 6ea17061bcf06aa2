using UnityEngine;

public partial class CameraSequencer
{
	/// <summary>
	/// The main dancer's neck, which the close-up orbits: the first dancer of the formation. False
	/// while no dancer stands.
	/// </summary>
	private bool GetNeckPosition(out Vector3 neck)
	{
		neck = Vector3.zero;
		if (this.dancers == null) {
			this.dancers = Formation.sharedInstance;
		}
		if (this.dancers == null || this.dancers.dancers == null || this.dancers.dancers.Length == 0 || this.dancers.dancers[0] == null) {
			return false;
		}
		GameObject main = this.dancers.dancers[0];
		Animator animator = main.GetComponent<Animator>();
		Transform bone = animator != null ? animator.GetBoneTransform(HumanBodyBones.Neck) : null;
		neck = bone != null ? bone.position : main.transform.position;
		return true;
	}
}
