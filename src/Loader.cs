/*
 * Bootstraps the persistent managers when this scene loads. For each manager type with no instance
 * yet, Awake instantiates its prefab, strips (Clone) from the name and keeps it across scene
 * loads, so a revisit creates no duplicates. It then has Formation detach and reattach objects by
 * message. At the end of its first frame, the Loader deactivates its own GameObject.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
	public GameObject prefabBaseLoader;
	public GameObject prefabBGMPlayer;
	public GameObject prefabSE;
	public GameObject prefabSAManager;
	public GameObject prefabDancers;
	public GameObject prefabPostUserInfo;

	public bool isFirst;
	public bool isStartUnity;
	
	void Awake()
	{
		// Reactivates the shared UI when an active MainScene is present.
		if (MainScene.isExist) {
			UIManager.sharedInstance.gameObject.SetActive(true);
		}

		if (GameObject.FindObjectOfType<BaseLoader>() == null) {
			GameObject clone = Instantiate(prefabBaseLoader, Vector3.zero, Quaternion.identity) as GameObject;
			clone.name = clone.name.Replace("(Clone)", string.Empty);
			DontDestroyOnLoad(clone);
		}

		if (GameObject.FindObjectOfType<BGMPlayer>() == null) {
			GameObject clone = Instantiate(prefabBGMPlayer, Vector3.zero, Quaternion.identity) as GameObject;
			clone.name = clone.name.Replace("(Clone)", string.Empty);
			DontDestroyOnLoad(clone);
		}

		if (GameObject.FindObjectOfType<SEManager>() == null) {
			GameObject clone = Instantiate(prefabSE, Vector3.zero, Quaternion.identity) as GameObject;
			clone.name = clone.name.Replace("(Clone)", string.Empty);
			DontDestroyOnLoad(clone);
		}

		if (GameObject.FindObjectOfType<SAManager>() == null) {
			GameObject clone = Instantiate(prefabSAManager, Vector3.zero, Quaternion.identity) as GameObject;
			clone.name = clone.name.Replace("(Clone)", string.Empty);
			DontDestroyOnLoad(clone);
		}

		if (GameObject.FindObjectOfType<Formation>() == null) {
			GameObject clone = Instantiate(prefabDancers, Vector3.zero, Quaternion.identity) as GameObject;
			clone.name = clone.name.Replace("(Clone)", string.Empty);
			DontDestroyOnLoad(clone);
		}
		
		if (GameObject.FindObjectOfType<PostUserInfo>() == null) {
			GameObject clone = Instantiate(prefabPostUserInfo, Vector3.zero, Quaternion.identity) as GameObject;
			clone.name = clone.name.Replace("(Clone)", string.Empty);
			DontDestroyOnLoad(clone);
		}
		
		DetachObjects();
		AttachObjects();
		
		isFirst = true;
	}
	
	/// <summary>
	/// isFirst, set in Awake, makes this run once; deactivating the GameObject also stops further
	/// LateUpdate calls.
	/// </summary>
	void LateUpdate()
	{
		if (!isFirst) {
			return;
		}
		isFirst = false;
		
		gameObject.SetActive(false);
	}

	void AttachObjects()
	{
		Formation formation = FindObjectOfType(typeof(Formation)) as Formation;
		if (formation == null) {
			return;
		}

		// Detach runs before attach in Awake; both go through SendMessage, which by default logs
		// an error when no method of that name receives it.
		formation.SendMessage("AttachObject");
	}

	void DetachObjects()
	{
		Formation formation = FindObjectOfType(typeof(Formation)) as Formation;
		if (formation != null) {
			formation.SendMessage("DetachObject");
		}
	}

	/// <summary>
	/// Message handler that asks Formation to rebuild with UpdateDancer; it assumes a Formation
	/// exists.
	/// </summary>
	void ChangeCharacter()
	{
		Formation formation = FindObjectOfType<Formation>();
		formation.SendMessage("SetFormation", FormationFlag.UpdateDancer);
	}
}
