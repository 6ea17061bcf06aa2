/*
 * Gives the target offset a roll-gated group of numberOfMemberOfMass. OnSetPlacement spaces the
 * group evenly on a circle of radius around the world origin, each dancer turned to 270 degrees
 * minus its angle.
 */
using UnityEngine;

[RequireComponent(typeof(SpecializerController))]
public class ChangeNumberOfMassCircle : MonoBehaviour, ISpecializer, ISpecializerSetNumber, ISpecializerSetPlacement {
	public int target;
	public int probability;
	public int numberOfMemberOfMass;
	public int textIndex;
	[HideInInspector]
	public bool isApply;
	public Vector3 origin = Vector3.zero;
	public float radius = 1.0f;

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

		float count = dancersWork.Length;
		for (int i = 0; i < dancersWork.Length; i++) {
			Vector3 p = Vector3.zero;
			// With four dancers the angles are 0, 90, 180 and 270 degrees. In x,z they stand at
			// (r,0), (0,r), (−r,0) and (0,−r), with yaws 270, 180, 90 and 0.
			float angle = (i / count) * 2.0f * Mathf.PI;
			p.x = radius * Mathf.Cos(angle);
			p.z = radius * Mathf.Sin(angle);
			dancersWork[i].transform.position = p;
			dancersWork[i].transform.rotation = Quaternion.Euler(0, (270.0f - angle * Mathf.Rad2Deg), 0); 
		}
		return true;
	}
}
