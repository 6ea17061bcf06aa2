/*
 * Stays at the object's own position and reports finished once a countdown of time seconds reaches
 * zero. Start and ResetPath start the countdown, and Update runs it down.
 */
using UnityEngine;

public class FixedPath : PathBase
{
	public float time;

	private float timer;

	private bool isInitialized;

	public FixedPath()
	{
		this.SetPathWrapModeEnable(new bool[]
		{
			true,
			false,
			false,
			false,
			false,
			false,
			false
		});
	}

	private void Start()
	{
		this.timer = this.time;
		this.isInitialized = true;
	}

	private void Update()
	{
		this.timer -= Time.deltaTime;
		if (this.timer <= 0f)
		{
			this.timer = 0f;
		}
	}

	public override Vector3 GetPosition(float t)
	{
		// isInitialized stops a call made before Start from finishing early.
		if (this.isInitialized && this.timer <= 0f)
		{
			this.isFinished = true;
		}
		return base.transform.position;
	}

	public override void ResetPath()
	{
		base.ResetPath();
		this.timer = this.time;
	}
}
