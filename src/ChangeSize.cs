/*
 * For listed offsets with a positive probability, OnSetNumber sets isApply but leaves the count
 * unchanged by returning 0. OnInitialize then rolls against probability on each call and scales
 * the Appearance uniformly by size.
 */
using UnityEngine;

[RequireComponent(typeof(SpecializerController))]
public class ChangeSize : MonoBehaviour, ISpecializer, ISpecializerInitialize, ISpecializerSetNumber {
    public int[] targets;
	public int probability;
	[HideInInspector]
	public bool isApply;
	public float size = 1.0f;

	// ISpecializer
	public void OnReset() {
		isApply = false;
	}

	// ISpecializerSetNumber
	public int OnSetNumber(int offset) {
		isApply = false;
		if (probability > 0 &&
			targets != null && System.Array.IndexOf(targets, offset) >= 0) {
			isApply = true;
		}
		return 0;
	}

	// ISpecializerInitialize
	public void OnInitialize(int index, int max) {
		if (!isApply)
			return;
		if (Random.Range(0, 100) >= probability)
			return;
		var appearance = GetComponent<Appearance>();
		if (appearance == null)
			return;
		appearance.actualScale = Vector3.one * size;
	}
}
