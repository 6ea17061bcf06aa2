/*
 * Returns a clone of the given override controller in which the clip whose name matches idle's
 * original is swapped for idle's override. It returns null when no idle clip is set.
 */
using UnityEngine;

[RequireComponent(typeof(SpecializerController))]
public class ChangeIdleAnimation : MonoBehaviour, ISpecializer, ISpecializerSetAnimation {
	public AnimationClipPair idle;

	public void OnReset () {
	}

	public AnimatorOverrideController OnSetAnimation(AnimatorOverrideController overrideController) {
		if (idle.originalClip == null) {
			return null;
		}

		var clone = AnimatorOverrideControllerUtility.CreateClone(overrideController, true);
		Change(clone);

		return clone;
	}

	public void Change(AnimatorOverrideController overrideController) {
		var clips = overrideController.clips;
		for (int i = 0; i < clips.Length; i++) {
			if (clips[i].originalClip.name == idle.originalClip.name) {
				clips[i].overrideClip = idle.overrideClip;
				// The clips getter hands back an array, so the array is assigned back for the
				// change to reach the controller.
				overrideController.clips = clips;
				break;
			}
		}
	}
}
