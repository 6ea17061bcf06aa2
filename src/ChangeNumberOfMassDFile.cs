/*
 * For the target offset, when the roll succeeds, lines the group up in two facing files from the
 * world origin. Even indices stand at x −space.x/2 with yaw 90, and odd ones at +space.x/2 with
 * yaw 270. Each pair is one space.y step further along z.
 */
using UnityEngine;

[RequireComponent(typeof(SpecializerController))]
public class ChangeNumberOfMassDFile : MonoBehaviour, ISpecializer, ISpecializerSetNumber, ISpecializerSetPlacement {
	public int target;
	public int probability;
	public int numberOfMemberOfMass;
	public Vector2 space;
	public int textIndex;
	[HideInInspector]
    public bool isApply;
	public Vector3 origin = Vector3.zero;

	public void OnReset() {
		isApply = false;
	}

	// ISpecializerSetNumber
	public int OnSetNumber(int offset) {
		isApply = false;
		if (probability > 0 &&
			numberOfMemberOfMass > 0 &&
			offset == target &&
			Random.Range(0, 100) < probability) {
			isApply = true;
			return numberOfMemberOfMass;
		} else {
			return 0;
		}
	}

	// ISpecializerSetPlacement
	public bool OnSetPlacement(int offset, GameObject[] dancersWork) {
		if (!isApply)
			return false;
		var p = Vector3.zero;
		p.x = -space.x * 0.5f;
		for (int i = 0; i < dancersWork.Length; i++) {
			var yaw = (i & 0x1) != 0 ? 270.0f : 90.0f;
			dancersWork[i].transform.position = p;
			dancersWork[i].transform.rotation = Quaternion.Euler(0, yaw, 0); 
			p.x += space.x;
			// With space (2,1), dancers 0 and 1 sit at x −1 and 1 on z 0, and dancers 2 and 3 take
			// the same x on z 1.
			if ((i & 0x1) == 0x1) {
				p.x = -space.x * 0.5f;
				p.z += space.y;
			}
		}
		return true;
	}
}
