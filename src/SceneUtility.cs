/*
 * Reports a scene name to GAManager, then loads the level asynchronously.
 */
using UnityEngine;

public class SceneUtility {

	public static void LoadLevelWithGA(string level, string sceneName = null){
		if(sceneName == null){
			sceneName = level;
		}
		GAManager.ChangeScene(sceneName);
		Application.LoadLevelAsync(level);
	}
}
