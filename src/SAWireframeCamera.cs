/*
 * Turns GL wireframe on before this camera renders and off afterward, limiting the effect to this
 * camera.
 */
using UnityEngine;
[AddComponentMenu("SAKit/Utilities/Wireframe Camera")]
public class SAWireframeCamera : MonoBehaviour {
	public bool wireframeMode;
	
	void OnPreRender () {
		if (wireframeMode){
			GL.wireframe = true;
		}
	}
	
	void OnPostRender () {
		if (wireframeMode){
			GL.wireframe = false;
		}
	}
}
