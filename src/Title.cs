/*
 * Waits two seconds, fades the grey GUITexture's alpha from 0.5 to 0 over sixteen frames, then
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Title : MonoBehaviour
{
	public Texture non_retina;
	public Texture retina_3_5;
	public Texture retina_4;

	// Use this for initialization
	IEnumerator Start ()
    {
		yield return new WaitForSeconds(2);
	
		for (int i = 15; i >= 0; --i){
        	// i from 15 down to 0 gives an alpha of 0.5 down to 0.
        	GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, i/30.0f);
        	yield return null;
        }

        GameObject.Destroy(gameObject);
	}
}
