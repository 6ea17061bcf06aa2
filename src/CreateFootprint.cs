/*
 * Leaves a footprint copy on the ground under each foot of a humanoid Animator. Both feet are
 * printed on the first frame. After that, a foot prints again once it has moved far enough from
 * its last print while low enough to be touching the ground.
 */
using UnityEngine;

public class CreateFootprint : MonoBehaviour
{
	public GameObject footprint;

	private Animator animator;
	private bool isSecond = false;

	public CreateFootprint ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		animator = GetComponent<Animator> ();
	}

	/// <summary>
	/// Positions of the last prints, kept at the print height of 0.01.
	/// </summary>
	Vector3 lastLeftPosition = Vector3.zero;
	Vector3 lastRightPosition = Vector3.zero;

	// Update is called once per frame
	void Update ()
	{

		var leftFoot = animator.GetBoneTransform (HumanBodyBones.LeftFoot);
		var rightFoot = animator.GetBoneTransform (HumanBodyBones.RightFoot);

		// A squared distance above 0.05 means about 0.22 units. For example, a left foot at y 0.05
		// that is 0.3 units away from its last print prints again.
		if (!isSecond || ((lastLeftPosition - leftFoot.position).sqrMagnitude > 0.05f && leftFoot.position.y < 0.1f)) {
			lastLeftPosition = leftFoot.position;
			lastLeftPosition.y = 0.01f;
			// The 90 degrees about x lays the footprint flat, and it is turned to the foot's yaw.
			var rotation = Quaternion.Euler (90, leftFoot.rotation.eulerAngles.y, 0);
			GameObject.Instantiate (footprint, lastLeftPosition, rotation);
		}

		if (!isSecond || ((lastRightPosition - rightFoot.position).sqrMagnitude > 0.05f && rightFoot.position.y < 0.1f)) {
			lastRightPosition = rightFoot.position;
			lastRightPosition.y = 0.01f;
			var rotation = Quaternion.Euler (90, rightFoot.rotation.eulerAngles.y, 0);
			GameObject.Instantiate (footprint, lastRightPosition, rotation);
		}
		isSecond = true;


	}
}
