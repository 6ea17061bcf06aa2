/*
 * Destroys its GameObject duration seconds after it starts, using Start as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroyObject : MonoBehaviour
{
		public float duration;
 
		IEnumerator Start ()
		{	
				yield return new WaitForSeconds (duration);	
				Destroy (gameObject);
		}
}
