using UnityEngine;

/// <summary>
/// Turns the transform to face the reference camera.
/// </summary>
public class RotateSpecular : MonoBehaviour
{
	public GameObject referenceCamera;

	/// <summary>
	/// Start is called just before any of the
	/// Update methods is called the first time.
	/// </summary>
	void Start()
	{
		
	}

	/// <summary>
	/// LateUpdate is called every frame, if the Behaviour is enabled.
	/// It is called after all Update functions have been called.
	/// </summary>
	void LateUpdate()
	{
		if (referenceCamera == null) {
			return;
		}

		// Every component is zeroed right after, so the look target ends up being the camera
		// position itself.
		Vector3 upVector = referenceCamera.transform.position - transform.position;
		upVector.x = upVector.y = upVector.z = 0;

		transform.LookAt (referenceCamera.transform.position - upVector);
	}
}
