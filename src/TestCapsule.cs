using UnityEngine;

/// <summary>
/// Debug overlay: fits this object's mesh to the Formation dancer's first CapsuleCollider.
/// </summary>
public class TestCapsule : MonoBehaviour {
	public bool isVisible = false;

	void Update () {
		if (isVisible) {
			var pc = Object.FindObjectOfType<Formation>();
			if (pc == null) {
				return;
			}
			var dancer = pc.gameObject;
			if (dancer == null) {
				return;
			}
			var kb = dancer.GetComponentInChildren<CapsuleCollider>();
			if (kb == null) {
				isVisible = false;
				return;
			}
			var q = Quaternion.identity;
			// CapsuleCollider.direction 0, 1, 2 is the X, Y, Z axis; the rotation turns the
			// Y-aligned mesh onto it.
			switch(kb.direction) {
			case 0:
				q = Quaternion.Euler(0, 0, 90);;
				break;
			case 1:
				break;
			case 2:
				q = Quaternion.Euler(90, 0, 0);
				break;
			}
			transform.rotation = kb.transform.rotation * q;
			transform.position = kb.transform.position + kb.transform.rotation * kb.center;
			var s = kb.transform.localScale;
			s.x = kb.radius * 2;
			// The default capsule mesh is 2 units tall, so half the collider height gives a
			// matching scale.
			s.y = kb.height * 0.5f;
			s.z = kb.radius * 2;
			transform.localScale = s;
			if (!GetComponent<Renderer>().enabled) {
				GetComponent<Renderer>().enabled = true;
			}
		} else {
			GetComponent<Renderer>().enabled = false;
		}
	}
}
