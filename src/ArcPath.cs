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

	/// <summary>
	/// All seven wrap modes are allowed for arcs.
	/// </summary>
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

	public Vector3 GetPositionOnArc(float angle)
	{
		float num = Mathf.Cos(angle * 3.14159274f / 180f) * this.radius;
		float num2 = Mathf.Sin(angle * 3.14159274f / 180f) * this.radius;
		return new Vector3(num, 0f, num2);
	}

	/// <summary>
	/// Travel time = arc length / speed. Example: 0 to 180 degrees at radius 10 is 10π ≈ 31.4
	/// units; speed 5 gives about 6.3 seconds.
	/// </summary>
	public override Vector3 GetPosition(float t)
	{
		float num = this.start;
		float num2 = this.end;
		// An end below start runs forward past 360 instead of backward.
		if (num2 < num)
		{
			num2 += 360f;
		}
		num *= 0.0174532924f;
		num2 *= 0.0174532924f;
		float num3 = (num2 - num) * this.radius;
		float target = num3 / this.speed;
		float num4 = t;
		switch (this.wrap)
		{
		case PathWrapMode.Once:
			num4 = Mathf.Clamp(t, 0f, target);
			break;
		case PathWrapMode.OnceSmoothStart:
			num4 = Mathf.Clamp(t, 0f, target);
			num4 = (Mathf.Sin(num4 / target * 3.14159274f / 2f - 1.57079637f) + 1f) * target;
			break;
		case PathWrapMode.OnceSmoothEnd:
			num4 = Mathf.Clamp(t, 0f, target);
			num4 = Mathf.Sin(num4 / target * 3.14159274f / 2f) * target;
			break;
		case PathWrapMode.OnceSmooth:
			num4 = Mathf.Clamp(t, 0f, target);
			num4 = (Mathf.Sin(num4 / target * 3.14159274f - 1.57079637f) + 1f) / 2f * target;
			break;
		case PathWrapMode.Loop:
			num4 = PathBase.Mod(t, target);
			break;
		case PathWrapMode.PingPong:
			num4 = PathBase.Mod(t, target * 2f);
			if (num4 > target)
			{
				num4 = target * 2f - num4;
			}
			break;
		case PathWrapMode.PingPongSmooth:
			num4 = PathBase.Mod(t, target * 2f);
			num4 = (Mathf.Sin(num4 / target * 3.14159274f - 1.57079637f) + 1f) / 2f * target;
			break;
		}
		switch (this.wrap)
		{
		case PathWrapMode.Once:
		case PathWrapMode.OnceSmoothStart:
		case PathWrapMode.OnceSmoothEnd:
		case PathWrapMode.OnceSmooth:
			this.isFinished = (t >= target);
			break;
		case PathWrapMode.Loop:
			// Raised for one call per wrap; the !isLooped term makes the flag drop on the next
			// call.
			this.isLooped = (!this.isLooped && Mathf.Floor(this.lastT / target) < Mathf.Floor(t / target));
			break;
		case PathWrapMode.PingPong:
		case PathWrapMode.PingPongSmooth:
			this.isLooped = (!this.isLooped && Mathf.Floor(this.lastT / target / 2f) < Mathf.Floor(t / target / 2f));
			break;
		}
		float t2 = Mathf.Lerp(num, num2, num4 / target);
		Vector3 point = new Vector3(Mathf.Cos(t2) * this.radius, 0f, Mathf.Sin(t2) * this.radius);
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
