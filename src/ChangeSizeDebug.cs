/*
 * Scales dancers on a fixed cycle instead of by chance. A static counter, shared by every
 * instance, rises on each call with index 0.
 */
using UnityEngine;

[RequireComponent(typeof(SpecializerController))]
public class ChangeSizeDebug : MonoBehaviour, ISpecializer, ISpecializerInitialize, ISpecializerSetNumber {
    public int[] targets;
	public int probability;
	[HideInInspector]
	public bool isApply;
	private static int count;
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
		if (index == 0)
			count++;
		// With max 1, odd counts skip, so every second count scales. With max 2, count%3 of 0
		// skips both, 1 scales only index 1, and 2 scales both. Any other max never scales.
		if (max == 1) {
			if ((count % 2) == 1)
				return;
		} else if (max == 2) {
			if ((count % 3) == 0)
				return;
			if ((count % 3) == 1 && index == 0)
				return;
		} else {
			return;
		}
		var appearance = GetComponent<Appearance>();
		if (appearance == null)
			return;
		appearance.actualScale = Vector3.one * size;
	}
}
