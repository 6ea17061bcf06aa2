/*
 * Places the object on a circular arc in its transform's XZ plane, from angle start to angle end
 * in degrees. GetPosition turns a time t into progress along the arc. Arc length divided by speed
 * gives the run's duration. The wrap mode maps t into [0, duration], sometimes through a sine
 * easing, and the result interpolates the angle. lastT keeps the previous t so a new loop pass can
 * be detected, and ResetPath clears it.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class ArcPath : PathBase
{
	[Range(0f, 360f)]
	public float start;

	private float lastT;

	public float radius = 10f;

	[Range(0f, 360f)]
	public float end = 180f;

	public ArcPath()
	{
		this.SetPathWrapModeEnable(new bool[]
		{
			true,
			true,
			true,
			true,
			true,
			true,
			true
		});
	}

	private void Update()
	{
	}

	/// <summary>
	/// Takes degrees and returns a point in the arc's local frame, without the transform that
	/// GetPosition applies.
	/// </summary>
	public Vector3 GetPositionOnArc(float angle)
	{
		float x = Mathf.Cos(angle * Mathf.PI / 180f) * this.radius;
		float z = Mathf.Sin(angle * Mathf.PI / 180f) * this.radius;
		return new Vector3(x, 0f, z);
	}

	public override Vector3 GetPosition(float t)
	{
		float startAngle = this.start;
		float endAngle = this.end;
		// An end below start sweeps forward through 360: start 270 and end 90 become 270 to 450.
		if (endAngle < startAngle)
		{
			endAngle += 360f;
		}
		startAngle *= Mathf.Deg2Rad;
		endAngle *= Mathf.Deg2Rad;
		float length = (endAngle - startAngle) * this.radius;
		// With start 0, end 180, radius 10 and speed 5, length is 10π ≈ 31.4 and duration ≈ 6.28.
		float duration = length / this.speed;
		float time = t;
		switch (this.wrap)
		{
		case PathWrapMode.Once:
			time = Mathf.Clamp(t, 0f, duration);
			break;
		case PathWrapMode.OnceSmoothStart:
			time = Mathf.Clamp(t, 0f, duration);
			time = (Mathf.Sin(time / duration * Mathf.PI / 2f - Mathf.PI / 2f) + 1f) * duration;
			break;
		case PathWrapMode.OnceSmoothEnd:
			time = Mathf.Clamp(t, 0f, duration);
			time = Mathf.Sin(time / duration * Mathf.PI / 2f) * duration;
			break;
		case PathWrapMode.OnceSmooth:
			time = Mathf.Clamp(t, 0f, duration);
			time = (Mathf.Sin(time / duration * Mathf.PI - Mathf.PI / 2f) + 1f) / 2f * duration;
			break;
		case PathWrapMode.Loop:
			time = PathBase.Mod(t, duration);
			break;
		case PathWrapMode.PingPong:
			time = PathBase.Mod(t, duration * 2f);
			if (time > duration)
			{
				// Mirrors the return leg: with duration 4 and t 6, 6 mod 8 = 6, then 8 − 6 = 2.
				time = duration * 2f - time;
			}
			break;
		case PathWrapMode.PingPongSmooth:
			time = PathBase.Mod(t, duration * 2f);
			// The cosine curve rises over one duration and falls over the next, so no mirroring
			// step is needed.
			time = (Mathf.Sin(time / duration * Mathf.PI - Mathf.PI / 2f) + 1f) / 2f * duration;
			break;
		}
		switch (this.wrap)
		{
		case PathWrapMode.Once:
		case PathWrapMode.OnceSmoothStart:
		case PathWrapMode.OnceSmoothEnd:
		case PathWrapMode.OnceSmooth:
			this.isFinished = (t >= duration);
			break;
		case PathWrapMode.Loop:
			// True only on the single call where t crosses into a new period; the next call clears
			// it again.
			this.isLooped = (!this.isLooped && Mathf.Floor(this.lastT / duration) < Mathf.Floor(t / duration));
			break;
		case PathWrapMode.PingPong:
		case PathWrapMode.PingPongSmooth:
			this.isLooped = (!this.isLooped && Mathf.Floor(this.lastT / duration / 2f) < Mathf.Floor(t / duration / 2f));
			break;
		}
		float angle = Mathf.Lerp(startAngle, endAngle, time / duration);
		Vector3 point = new Vector3(Mathf.Cos(angle) * this.radius, 0f, Mathf.Sin(angle) * this.radius);
		Matrix4x4 localToWorldMatrix = Matrix4x4.TRS(base.transform.position, base.transform.rotation, Vector3.one);
		this.lastT = t;
		return localToWorldMatrix.MultiplyPoint3x4(point);
	}

	public override void ResetPath()
	{
		base.ResetPath();
		this.lastT = 0f;
	}
}
