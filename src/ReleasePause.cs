/*
 * Polls once per frame until the shared Formation exists and has at least one child, then
 * broadcasts SetTrigger to it once and stops.
 */
using UnityEngine;
using System.Collections;

/**
 * @description
 * Wait for creating Dancer.
 */
public class ReleasePause : MonoBehaviour {

	IEnumerator Start ()
	{
		while(true) {
			yield return null;
			Formation dancers = Formation.sharedInstance;
			if (dancers != null && dancers.transform.childCount > 0) {
				dancers.BroadcastMessage("SetTrigger");
				break;
			}
		}
	}

}
