/*
 * Applies the inherited noise motion each frame, but only while fbmMotion is set.
 */
using UnityEngine;
[AddComponentMenu("SAKit/Utilities/Fbm Motion")]
public class SAFbmTransform : SAFbm {
	public bool fbmMotion=false;
	public void Update () {
		if(fbmMotion)
			ApplyFbmMotion();
	}
}
