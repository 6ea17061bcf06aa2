/*
 * Grows the object from a tenth of its scale and springs it around full size with a damped
 * overshoot. When the swing falls below 0.001 it settles at full size, marks the appearance over
 * and makes the listed rigidbodies non-kinematic.
 */
using UnityEngine;

[RequireComponent(typeof(ActDancer))]
[RequireComponent(typeof(PauseAnimator))]
public class Appearance : AppearanceBase {
	public float amount = 0.01f;
	public float amp = 0.5f;
	public float scale = 0.1f;
	public Rigidbody[] unlockRigidbodies;
	public bool isUnlockedChild = false;
	
	public override void PerformPrepare () {
		scale = 0.1f;
		transform.localScale = actualScale * scale;
	}
	
	public override void PerformUpdate () {
		scale += amount;
		if(amp < 0.001f){
			scale = 1.0f;
			enabled = false;
			isOver = true;

			Unlock();
		}
		// At each turn the direction flips at half speed and the band halves; with amp 0.5 the
		// scale turns at 1.5, then 0.75, then 1.125.
		if(amount > 0 && scale >= 1.0f + amp){
			amount *= -0.5f;
			amp *= 0.5f;
		}else if(amount < 0 && scale <= 1.0f - amp){
			amount *= -0.5f;
			amp *= 0.5f;
		}
		transform.localScale = actualScale * scale;
	}
	
	private void Unlock(){
		if(unlockRigidbodies == null || unlockRigidbodies.Length == 0) return;
		
		foreach(Rigidbody r in unlockRigidbodies){
			UnlockSub(r);
		}
	}
	
	/// <summary>
	/// When isUnlockedChild is set, the release recurses into direct children that carry a
	/// Rigidbody, so whole chains are released.
	/// </summary>
	private void UnlockSub(Rigidbody unlockRigidbody){
		unlockRigidbody.isKinematic = false;
		
		if(isUnlockedChild == false) return;
		
		foreach(Transform child in unlockRigidbody.transform){
			if(child.GetComponent<Rigidbody>() != null){
				UnlockSub(child.GetComponent<Rigidbody>());
			}
		}
	}
}
