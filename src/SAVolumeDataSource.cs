using UnityEngine;
[AddComponentMenu("SAKit/System/SA Data source(Volume)")]
[RequireComponent (typeof(SAManager))]
public class SAVolumeDataSource : SAAbstractDataSource {
	private SAManager m_manager;
	//
	// awake:search SAManager-script on this gameobject
	//

	public void Awake () {
		m_manager=GetComponent<SAManager>();
	}
	//
	// updaate: store prevent value and now value.

	public void Update () {
		// Shift before overwriting, so diff compares this frame's boosted volume with the last
		// frame's.
		previous = current;
		current = m_manager.rawVolume*boost;
		diff = current - previous;
	}
}
