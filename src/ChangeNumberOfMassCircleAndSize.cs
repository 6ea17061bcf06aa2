/*
 * OnSetNumber rolls against probability for the target offset and sets isApply. OnSetPlacement
 * then spaces the dancers evenly on a circle of radius around the world origin. OnInitialize
 * scales the Appearance by size with its own roll against probabilityOfSize, independent of
 * isApply.
 */
using UnityEngine;

[RequireComponent(typeof(SpecializerController))]
public class ChangeNumberOfMassCircleAndSize : MonoBehaviour, ISpecializer, ISpecializerInitialize, ISpecializerSetNumber, ISpecializerSetPlacement {
	public int target;
	public int probability;
	public int numberOfMemberOfMass;
	public int probabilityOfSize;
	public int textIndex;
	[HideInInspector]
	public bool isApply;
	public Vector3 origin = Vector3.zero;
	public float radius = 1.0f;
	public float size = 1.0f;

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

	// ISpecializerInitialize
	public void OnInitialize(int index, int max) {
		// A roll of 0 to 99 at or above probabilityOfSize skips, so a value of 0 never scales and
		// 100 always does.
		if (Random.Range(0, 100) >= probabilityOfSize)
			return;
		var appearance = GetComponent<Appearance>();
		if (appearance == null)
			return;
		appearance.actualScale = Vector3.one * size;
	}

	// ISpecializerSetPlacement
	public bool OnSetPlacement(int offset, GameObject[] dancersWork) {
		if (!isApply)
			return false;

		// Count is a float, so i / count gives a fraction. With an int, it would be 0 for every
		// dancer.
		float count = dancersWork.Length;
		for (int i = 0; i < dancersWork.Length; i++) {
			Vector3 p = Vector3.zero;
			float angle = (i / count) * 2.0f * Mathf.PI;
			p.x = radius * Mathf.Cos(angle);
			p.z = radius * Mathf.Sin(angle);
			dancersWork[i].transform.position = p;
			dancersWork[i].transform.rotation = Quaternion.Euler(0, (270.0f - angle * Mathf.Rad2Deg), 0); 
		}
		return true;
	}
}
