/*
 * Caches the instance found in the scene, destroys the assigned cube one second after start, and
 * switches shadow receiving on the target renderer. The two switching methods are private, so they
 * can only be called from this class or by a Unity message such as SendMessage.
 */
using UnityEngine;
using System.Collections;

public class ShadowFixed : MonoBehaviour {

	public Renderer target;
	public GameObject cube;

	static private ShadowFixed mInstance;
	static public ShadowFixed sharedInstance {
		get {
			if(mInstance == null) {
				mInstance = GameObject.FindObjectOfType<ShadowFixed>();
			}
			return mInstance;
		}
	}
	
	IEnumerator Start()
	{
		// The wait comes before the destroy, so the cube stays in the scene for the first second.
		yield return new WaitForSeconds(1);
		Destroy(cube);
		cube = null;
	}
	
	void EnableReceiveShadows()
	{
		Debug.Log ("ShadowFixed.EnableReceiveShadows");
		this.target.receiveShadows = true;
	}
	
	void DisableReceiveShadows()
	{
		Debug.Log ("ShadowFixed.DisableReceiveShadows");
		this.target.receiveShadows = false;
	}
}
