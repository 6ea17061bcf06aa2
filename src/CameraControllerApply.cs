/*
 * Copies the names of each child controller's assigned camera and paths into its name fields,
 * which CameraController.Start uses to find them again. It returns the touched controllers, each
 * listed once. A controller with no target path gets the target name "Dancers", so every child
 * controller ends up in the result.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraControllerApply : MonoBehaviour {
	public CameraController[] Apply () {
		CameraController[] controllers = GetComponentsInChildren<CameraController>();
		List<CameraController> applied = new List<CameraController>();
		
		foreach(CameraController controller in controllers){
			if(controller.controlledCamera != null){
				controller.controlledCameraName = controller.controlledCamera.name;
				// Contains keeps a controller with several assigned references from being listed
				// more than once.
				if(!applied.Contains(controller)){
					applied.Add( controller );
				}
			}
			
			if(controller.cameraPosition != null){
				controller.cameraPositionName = controller.cameraPosition.name;
				if(!applied.Contains(controller)){
					applied.Add( controller );
				}
			}
			
			if(controller.cameraTarget != null){
				controller.cameraTargetName = controller.cameraTarget.name;
				if(!applied.Contains(controller)){
					applied.Add( controller );
				}
			}else{
				controller.cameraTargetName = "Dancers";
				if(!applied.Contains(controller)){
					applied.Add( controller );
				}
			}
		}
		Debug.Log ("Complete.");
		return applied.ToArray ();
	}
}
