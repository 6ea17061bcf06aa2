/*
 * OnSetNumber must run first, since it sets isApply, which the explicitly implemented assignment
 * and placement hooks check. Offsets outside 0 to 5 get no positions but still report true.
 */
using UnityEngine;

/// <summary>
/// For slots listed in targets, sets the dancer count from limits and fills every extra place with
/// the main dancer; other slots keep the formation's own count, choice and placement.
/// </summary>
[RequireComponent(typeof(SpecializerController))]
public class ChangeLimitNumberOfMass : MonoBehaviour, ISpecializer, ISpecializerSetAssignment, ISpecializerSetNumber, ISpecializerSetPlacement {
    public int[] targets;
    public int[] limits;
	[HideInInspector]
	public bool isApply;
	public Vector3 origin = Vector3.zero;
	public Vector2 space = Vector2.one;

	// ISpecializerSetAssignment
	bool ISpecializerSetAssignment.OnSetAssignment(int offset, AssignmentParam param) {
		if (!isApply)
			return false;
		// Starts at 1, so slot 0 keeps its dancer. A key missing from the table reads as null.
		for (int i = 1; i < param.mDancers.Length; i++)
			param.mDancers[i] = param.dancersHash[param.mainKey] as GameObject;
		return true;
	}

	// ISpecializerSetPlacement
	bool ISpecializerSetPlacement.OnSetPlacement(int offset, GameObject[] dancersWork) {
		if (!isApply)
			return false;
		Vector3 p = origin;
		switch (offset) {
		case 0:
		case 2:
		case 4: {
				int numOfColumn = 1;
				int numInRow = 0;
				for (int i = 0; i < dancersWork.Length; i++) {
					dancersWork[i].transform.position = p;
					p.x += space.x;
					numInRow ++;
					if (numInRow >= numOfColumn) {
						// Row n holds n dancers and steps back by space.y·√3/2. With space (1,1)
						// and origin zero, dancer 0 sits at x 0. Dancers 1 and 2 sit at x −0.5 and
						// 0.5 with z 0.866. The next three sit at x −1, 0 and 1 with z 1.732.
						p.z = space.y * Mathf.Sqrt(3.0f) * 0.5f * numOfColumn;
						p.x = (-space.x * 0.5f) * numOfColumn;
						p.y = 0.0f;
						p += origin;
						numOfColumn++;
						numInRow = 0;
					}
				}
			}
			break;
		case 1:
		case 3:
		case 5: {
				p.x = -space.x * 0.5f;
				for (int i = 0; i < 2; i++) {
					dancersWork[i].transform.position = p;
					p.x += space.x;
				}
			}
			break;
		}

		return true;
	}

	public void OnReset() {
		isApply = false;
	}

	// ISpecializerSetNumber
	public int OnSetNumber(int offset) {
		isApply = false;
		if (targets != null && System.Array.IndexOf(targets, offset) >= 0) {
			isApply = true;
			// Limits is indexed by the offset itself, not by where offset sits in targets, so it
			// must reach the largest target.
			return limits[offset];
		} else {
			return 0;
		}
	}
}
