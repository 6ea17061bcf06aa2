/*
 * Produces a wandering motion from noise. ApplyFbmMotion samples SAPerlin.Fbm at time multiplied
 * by frequency, using points 10 apart so each channel gets its own curve. It then sets the local
 * position and an x/y rotation scaled by the amount fields.
 */
using UnityEngine;
public class SAFbm : MonoBehaviour {
	[Range(1,4)]
	public int octave=2;
	[Range(0,4)]
	public float frequency=0.5f;
	[Range(0,0.5f)]
	public float positionAmount=0.15f;
	[Range(0,5)]
	public float rotationAmount=1.5f;
	
	public void ApplyFbmMotion(){
	
		var s=Time.time*frequency;
		var px=SAPerlin.Fbm(s,octave);
		var py=SAPerlin.Fbm((s+10),octave);
		var pz=SAPerlin.Fbm((s+20),octave);
		var rx=SAPerlin.Fbm((s+30),octave);
		var ry=SAPerlin.Fbm((s+40),octave);
		transform.localPosition=new Vector3(px,py,pz)*positionAmount;
		transform.localRotation=Quaternion.AngleAxis(rx*rotationAmount,Vector3.right)*Quaternion.AngleAxis(ry*rotationAmount,Vector3.up);
	}
}
