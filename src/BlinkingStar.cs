/*
 * Each frame writes a random _Amount between amountMin and amountMax into this object's material.
 * Without a Renderer the component disables itself.
 */
using UnityEngine;

public class BlinkingStar : MonoBehaviour 
{	
	public Material material;
	
	[Range(0.0f, 5.0f)]
	public float amountMin = 3.0f;
	[Range(0.0f, 5.0f)]
	public float amountMax = 3.0f;
	
	
	// Use this for initialization
	void Start () 
	{		
		Renderer r = GetComponent<Renderer>();
		
		if(r == null){
			enabled = false;
			return;
		}
		
		material = r.material;
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// An inverted range skips the write and keeps the last value.
		if(amountMax < amountMin) return;
			
		float amount = Random.Range(amountMin, amountMax);
		material.SetFloat("_Amount", amount);
	}
}
