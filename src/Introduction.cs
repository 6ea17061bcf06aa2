/*
 * Runs the introduction as a coroutine gated by messages. It waits for SetTriggerIntroduction and
 * SetCheckedRestoreHostingContents and then unhides each dancer in Formation. Next it waits for
 * ShowDiscription and a second SetTriggerIntroduction, then resets the camera sequencer, asks
 * parents to start the camera path and removes this component.
 */
using UnityEngine;
using System.Collections;

public class Introduction : MonoBehaviour
{
	private bool mIsTrigger = false;
	/// <summary>
	/// Reading isTrigger clears it, so each message satisfies one wait only; the second wait in
	/// Start needs a fresh SetTriggerIntroduction sent after the first was consumed.
	/// </summary>
	private bool isTrigger {
		get {
			bool ret = mIsTrigger;
			mIsTrigger = false;
			return ret;
		}
		set {
			mIsTrigger = value;
		}
	}

	private bool mIsTriggerDescription = false;
	private bool isTriggerDescription {
		get {
			bool ret = mIsTriggerDescription;
			mIsTriggerDescription = false;
			return ret;
		}
		set {
			mIsTriggerDescription = value;
		}
	}

	public void SetAnimator(Animator animator_)
	{
	}
	
	bool checkedRestoreHostingContents = false;
	IEnumerator Start()
	{
		CameraSequencer sequencer = FindObjectOfType<CameraSequencer>();
		while (!isTrigger) {
			yield return null;
		}

		while (!checkedRestoreHostingContents) {
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		GameObject[] dancers = Formation.sharedInstance.dancers;
		foreach (GameObject go in dancers) {
			var modifier = go.GetComponent<SADanceBaseModifier>();
			modifier.isHidden = false;
		}

		while (!isTriggerDescription) {
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		while (!isTrigger) {
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);
		sequencer.SendMessage("ResetIntroduction");

		// イントロをカメラワークに変更
		SendMessageUpwards("StartInCameraPath");
		Destroy(this);
	}

	void SetTriggerIntroduction()
	{
		isTrigger = true;
	}

	void ShowDiscription()
	{
		isTriggerDescription = true;
	}
	
	void SetCheckedRestoreHostingContents()
	{
		checkedRestoreHostingContents = true;
	}
}
