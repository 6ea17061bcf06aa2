/*
 * Shifts a dancer's hue and brightness shader values on its first child renderer, and lines the
 * group up in one centred row. This happens only for the offset named by target, and only when a
 * percentage roll in OnSetNumber succeeds. OnSetNumber must run first, because it sets isApply and
 * the other hooks check it.
 */
using UnityEngine;

[RequireComponent(typeof(SpecializerController))]
public class ChangeHueColor : MonoBehaviour, ISpecializer, ISpecializerInitialize, ISpecializerSetNumber, ISpecializerSetPlacement {
	public int target;
	public int probability;
	public int numberOfMemberOfMass;
	public float[] hueList;
	public float[] yList;
	[HideInInspector]
	public bool isApply;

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
		if (!isApply)
			return;
		index = Mathf.Clamp(index, 0, Mathf.Min(hueList.Length, yList.Length) - 1);
		// Degrees become radians clamped to ±π, so a hue of 200 gives 3.49 rad, which becomes π.
		var hueAdjust = Mathf.Clamp(hueList[index] * Mathf.Deg2Rad, -Mathf.PI, Mathf.PI);
		var yAdjust = Mathf.Clamp(yList[index], -1f, 1f);
		var renderer = GetComponentInChildren<Renderer>();
		renderer.material.SetFloat("_HueAdjust", hueAdjust);
		renderer.material.SetFloat("_YAdjust", yAdjust);
	}

	// ISpecializerSetPlacement
	public bool OnSetPlacement(int offset, GameObject[] dancersWork) {
		if (!isApply)
			return false;

		Vector3 p = Vector3.zero;
		p.x = -Formation.sharedInstance.space.x * (dancersWork.Length - 1) / 2.0f;
		for (int i = 0; i < dancersWork.Length; i++) {
			dancersWork[i].transform.position = p;
			p.x += Formation.sharedInstance.space.x;
		}

		return true;
	}
}
