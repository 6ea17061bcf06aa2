/*
 * When a percentage roll succeeds for the target offset, OnSetNumber sets isApply and asks for
 * numberOfMemberOfMass dancers. OnSetPlacement then lays them out from origin in a triangle whose
 * rows grow by one.
 */
using UnityEngine;

[RequireComponent(typeof(SpecializerController))]
public class ChangeNumberOfMass : MonoBehaviour, ISpecializer, ISpecializerSetNumber, ISpecializerSetPlacement {
	public int target;
	public int probability;
	public int numberOfMemberOfMass;
	public int textIndex;
	[HideInInspector]
	public bool isApply;
	public Vector3 origin = Vector3.zero;
	public Vector2 space = Vector2.one;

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
		Vector3 p = origin;
		int numOfColumn = 1;
		int numInRow = 0;
		for (int i = 0; i < dancersWork.Length; i++) {
			dancersWork[i].transform.position = p;
			p.x += space.x;
			numInRow ++;
			if (numInRow >= numOfColumn) {
				// Each new row starts half a column further left and √3/2·space.y further back.
				// With space (2,1), the third row (three dancers) begins at x −2, z 1.732, plus
				// origin.
				p.z = space.y * Mathf.Sqrt(3.0f) * 0.5f * numOfColumn;
				p.x = (-space.x * 0.5f) * numOfColumn;
				p.y = 0.0f;
				p += origin;
				numOfColumn++;
				numInRow = 0;
			}
		}
		return true;
	}
}
