using UnityEngine;

/// <summary>
/// Spins around the axis according to how fast the transform moves.
/// </summary>
public class RotateElbowStar : MonoBehaviour
{
	private float spinSpeed;
	public float minSpeed = 0.01f;
	public float maxSpeed = 1f;
	public float raito = 1f;
	public float deceleration = 0.1f;
	public Vector3 axis = Vector3.right;
	public float interpolation = 0.9f;
	private Vector3 lastPosition;
	private Vector3 localPosition;
	private Vector3 localRotation;

	/// <summary>
	/// Called on the frame when a script is enabled just before
	/// any of the Update methods is called the first time.
	/// </summary>
	void Start()
	{
		this.lastPosition = this.transform.position;
		this.localPosition = this.transform.localPosition;
		this.localRotation = this.transform.rotation.eulerAngles;
	}

	/// <summary>
	/// LateUpdate is called every frame, if the Behaviour is enabled.
	/// It is called after all Update functions have been called.
	/// </summary>
	void LateUpdate()
	{
		// Restores the stored local offset first, so the lag below is measured from the position
		// the parent gives this frame.
		this.transform.localPosition = this.localPosition;

		// Moves the star only part way toward the parent-driven position, so it trails behind with
		// interpolation 0.9.
		Vector3 current = Vector3.Lerp(this.lastPosition,this.transform.position,this.interpolation);

		//calc speed (distance/frame) / (delta*delta) * raito
		float delta = 1f/30f;
		// With a fixed 1/30 s step, delta becomes 1/900.
		delta *= delta;
	
		float speed = Vector3.Distance(this.lastPosition, current);
		// Speed rises with movement and falls by deceleration each frame, limited to the range
		// minSpeed to maxSpeed.
		this.spinSpeed = Mathf.Clamp (this.spinSpeed + speed / delta * this.raito - this.deceleration, this.minSpeed, this.maxSpeed);

		//assign speed to axis vector.

		this.localRotation += new Vector3(this.spinSpeed * this.axis.x, 0f*this.axis.y, 0f*this.axis.z);
		this.transform.localRotation = Quaternion.Euler(this.localRotation);

		//replace transform
		this.transform.position = current;
		// Saving the lagged position makes the trailing effect carry over to the next frame.
		this.lastPosition = current;
	}
}
