/*
 * While isVisible is set, each frame this fits its own renderer over the first CapsuleCollider
 * found under the scene's Formation object, matching the collider's axis, center, radius and
 * height. When it is cleared, the renderer is hidden.
 */
using UnityEngine;

public class TestCapsule : MonoBehaviour {
	public bool isVisible = false;

	void Update () {
		if (isVisible) {
			var formation = Object.FindObjectOfType<Formation>();
			if (formation == null) {
				return;
			}
			var dancer = formation.gameObject;
			if (dancer == null) {
				return;
			}
			var capsule = dancer.GetComponentInChildren<CapsuleCollider>();
			if (capsule == null) {
				// Clearing the flag stops the per-frame search when no capsule exists.
				isVisible = false;
				return;
			}
			var axisRotation = Quaternion.identity;
			// CapsuleCollider.direction 0, 1 and 2 mean the X, Y and Z axes. The rotations turn
			// the mesh's long Y axis onto X or Z, and the Y case needs none.
			switch(capsule.direction) {
			case 0:
				axisRotation = Quaternion.Euler(0, 0, 90);
				break;
			case 1:
				break;
			case 2:
				axisRotation = Quaternion.Euler(90, 0, 0);
				break;
			}
			transform.rotation = capsule.transform.rotation * axisRotation;
			// The collider's center is local, so it is rotated into world space before being added
			// to the transform's position.
			transform.position = capsule.transform.position + capsule.transform.rotation * capsule.center;
			var scale = capsule.transform.localScale;
			scale.x = capsule.radius * 2;
			// Unity's built-in capsule mesh is two units tall and one unit wide, so half the
			// height and twice the radius give a matching size.
			scale.y = capsule.height * 0.5f;
			scale.z = capsule.radius * 2;
			transform.localScale = scale;
			if (!GetComponent<Renderer>().enabled) {
				GetComponent<Renderer>().enabled = true;
			}
		} else {
			GetComponent<Renderer>().enabled = false;
		}
	}
}
