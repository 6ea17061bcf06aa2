/*
 * Sets the camera controller's isPause flag only on the frame that playback changes state, judged
 * against isLastPlaying.
 */
using UnityEngine;

public class PauseCamera : PauseBase
{
	private CameraController controller;

	protected override void Awake()
	{
		base.Awake();
		
		controller = GetComponent<CameraController>();
	}
	
	protected override void OnPause()
	{
		if ( !isLastPlaying )
			return;
			
		if ( controller == null )
			return;
		
		controller.isPause = true;
	}
	
	protected override void OnResume()
	{
		if ( isLastPlaying )
			return;
			
		if ( controller == null )
			return;

		controller.isPause = false;
	}
}
