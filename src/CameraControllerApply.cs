using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Saves the names of the assigned camera, paths and target on child controllers and returns each
/// touched one once.
/// </summary>
public class CameraControllerApply : MonoBehaviour {
	public CameraController[] Apply () {
		CameraController[] cc = GetComponentsInChildren<CameraController>();
		List<CameraController> arr = new List<CameraController>();
		
		foreach(CameraController l_cc in cc){
			if(l_cc.controlledCamera != null){
				l_cc.controlledCameraName = l_cc.controlledCamera.name;
				if(!arr.Contains(l_cc)){
					arr.Add( l_cc );
				}
			}
			
			if(l_cc.cameraPosition != null){
				l_cc.cameraPositionName = l_cc.cameraPosition.name;
				if(!arr.Contains(l_cc)){
					arr.Add( l_cc );
				}
			}
			
			if(l_cc.cameraTarget != null){
				l_cc.cameraTargetName = l_cc.cameraTarget.name;
				if(!arr.Contains(l_cc)){
					arr.Add( l_cc );
				}
			}else{
				// A controller with no target falls back to the path named Dancers.
				l_cc.cameraTargetName = "Dancers";
				if(!arr.Contains(l_cc)){
					arr.Add( l_cc );
				}
			}
		}
		Debug.Log ("Complete.");
		return arr.ToArray ();
	}
}
