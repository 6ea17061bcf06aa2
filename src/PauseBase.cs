/*
 * Calls a subclass's OnPause on every frame the manager is not playing and OnResume on every frame
 * it is, keeping the previous frame's state in isLastPlaying.
 */
using UnityEngine;

public abstract class PauseBase : MonoBehaviour
{
	public static bool isEnabled = false;
	
	private SAManager manager;
	protected bool isLastPlaying;
	protected abstract void OnPause();
	protected abstract void OnResume();
	
	protected virtual void Awake()
	{
		manager = FindObjectOfType(typeof (SAAbstractManager)) as SAManager;
		if ( manager == null ) {
			enabled = false;
			return;
		}
		
		isLastPlaying = !manager.isPlaying;
		isEnabled = true;
	}
	
	private void Update()
	{
		if ( !isEnabled )
			return;
			
		if ( !manager.isPlaying ) {
			OnPause();
		} else if ( manager.isPlaying ) {
			OnResume();
		}
			
		isLastPlaying = manager.isPlaying;
	}
}
