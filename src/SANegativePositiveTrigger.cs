using UnityEngine;
[AddComponentMenu("SAKit/Triggers/Negative-Positive Switch")]
public class SANegativePositiveTrigger : SABaseTrigger {
	public SABaseModifier modifierToSwitch;
	bool _state;
	// initialize state by modifier's state
	public override void Awake(){
		base.Awake();
		if(modifierToSwitch!=null){
			// Seeded from the modifier, so the first toggle flips its actual flag.
			_state = modifierToSwitch.negative;	
		}
	}
	void _ToggleEnable(){
		this._state = !this._state;
		// toggle internal state and set this state to negative flag of modifier
		modifierToSwitch.negative = this._state;
	}
	/// <summary>
	/// The value is ignored; each call flips the flag.
	/// </summary>
	public override  void OnSATrigger(GameObject go,float value){
		_ToggleEnable();
	}
	
}
