/*
 * Each frame, pulls up to level transforms down the first-child chain toward the reference chain's
 * local rotations by blend1, then back toward their starting rotations by blend2.
 */
using UnityEngine;


public class SlerpRotation : MonoBehaviour
{
	public Transform	reference;
	public float		blend1	= 0.2f;
	public float		blend2	= 0.5f;
	public int			level	= 3;

	private Quaternion[]	original;


	void Start()
	{
		original = new Quaternion[level];
		
		var t = transform;
		
		for(int i = 0; i < level; ++i)
		{
			original[i] = t.localRotation;
			
			if(t.childCount == 0) break;
			
			t = t.GetChild(0);
		}
	}


	void Update()
	{
		var t0 = transform;
		var t1 = reference.transform;
		
		for(int i = 0; i < level; ++i)
		{
			t0.localRotation = Quaternion.Slerp(t0.localRotation, t1.localRotation, blend1);
			t0.localRotation = Quaternion.Slerp(t0.localRotation, original[i], blend2);
			
			// Stops where either chain ends, so unrecorded entries are never read.
			if(t0.childCount == 0 || t1.childCount == 0) break;
			
			t0 = t0.GetChild(0);
			t1 = t1.GetChild(0);
		}
	}
}
