/*
 * A component whose Start and Update are both empty.
 */
using UnityEngine;

public class IAppearance : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	}
}
