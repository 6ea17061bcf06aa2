using System;
using UnityEngine;

/// <summary>
/// Cubic Bezier spline walked at constant speed by integrating arc length.
/// </summary>
[ExecuteInEditMode]
public class BezierPath : PathBase
{
	public enum Mode
	{
		Single,
		Multi,
		Everything,
		Nothing
	}

	[HideInInspector]
	public BezierPath.Mode mode;

	[HideInInspector]
	public Bezier.EditorMode editorMode;

	[HideInInspector]
	public Bezier[] beziers;

	private Vector3[] A;

	private Vector3[] B;

	private Vector3[] C;

	private Vector3[] D;

	private float lastDistance;

	private float lastTime;

	public BezierPath()
	{
		// Only the first wrap mode is allowed.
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

	public void CreateBezier()
	{
		this.beziers = new Bezier[2];
		this.beziers[0] = new Bezier(Vector3.left * 10f, Vector3.left * 11f, Vector3.left * 9f);
		this.beziers[1] = new Bezier(Vector3.right * 10f, Vector3.right * 9f, Vector3.right * 11f);
	}

	private void Reset()
	{
		this.beziers = null;
	}

	private void Awake()
	{
		this.PrepareBezierFuncsion();
	}

	private void Update()
	{
	}

	/// <summary>
	/// Caches per-segment power-basis coefficients in world space, so moving the transform later
	/// has no effect. Needs at least two beziers.
	/// </summary>
	private void PrepareBezierFuncsion()
	{
		this.A = new Vector3[this.beziers.Length - 1];
		this.B = new Vector3[this.beziers.Length - 1];
		this.C = new Vector3[this.beziers.Length - 1];
		this.D = new Vector3[this.beziers.Length - 1];
		Matrix4x4 localToWorldMatrix = Matrix4x4.TRS(base.transform.position, base.transform.rotation, Vector3.one);
		for (int i = 0; i < this.beziers.Length - 1; i++)
		{
			Vector3 vector = localToWorldMatrix.MultiplyPoint3x4(this.beziers[i].position);
			Vector3 vector2 = localToWorldMatrix.MultiplyPoint3x4(this.beziers[i].right.tangent);
			Vector3 vector3 = localToWorldMatrix.MultiplyPoint3x4(this.beziers[i + 1].left.tangent);
			Vector3 vector4 = localToWorldMatrix.MultiplyPoint3x4(this.beziers[i + 1].position);
			this.A[i] = -vector + vector2 * 3f - vector3 * 3f + vector4;
			this.B[i] = vector * 3f - vector2 * 6f + vector3 * 3f;
			this.C[i] = -vector * 3f + vector2 * 3f;
			this.D[i] = vector;
		}
	}

	/// <summary>
	/// Global t in 0..1 maps to a segment; t = 1 stays in the last segment at local t = 1.
	/// </summary>
	private Vector3 BeziersFuncsion(float t)
	{
		float num = (float)(this.beziers.Length - 1);
		t *= num;
		int num2 = Mathf.Min(Mathf.FloorToInt(t), this.beziers.Length - 2);
		t -= (float)num2;
		float num3 = t * t;
		float num4 = num3 * t;
		return this.A[num2] * num4 + this.B[num2] * num3 + this.C[num2] * t + this.D[num2];
	}

	/// <summary>
	/// Returns the speed |dP/dt| for the global t, the square root of the segment's squared
	/// derivative polynomial times the number of segments; it does not depend on x.
	/// </summary>
	private float dxBeziersFuncsion(float t, float x)
	{
		float num = (float)(this.beziers.Length - 1);
		t *= num;
		int num2 = Mathf.Min(Mathf.FloorToInt(t), this.beziers.Length - 2);
		t -= (float)num2;
		float num3 = t * t;
		float num4 = num3 * t;
		float num5 = num4 * t;
		float num6 = 9f * Vector3.Dot(this.A[num2], this.A[num2]);
		float num7 = 12f * Vector3.Dot(this.A[num2], this.B[num2]);
		float num8 = 6f * Vector3.Dot(this.A[num2], this.C[num2]) + 4f * Vector3.Dot(this.B[num2], this.B[num2]);
		float num9 = 4f * Vector3.Dot(this.B[num2], this.C[num2]);
		float num10 = Vector3.Dot(this.C[num2], this.C[num2]);
		return x = Mathf.Sqrt(num6 * num5 + num7 * num4 + num8 * num3 + num9 * t + num10) * num;
	}

	/// <summary>
	/// Integrates forward from the last state, so t must not decrease until ResetPath.
	/// </summary>
	public override Vector3 GetPosition(float t)
	{
		float delta = this.speed / 4096f;
		RungeKutta rungeKutta = new RungeKutta(new Func<float, float, float>(this.dxBeziersFuncsion), delta);
		float num = 0f;
		while (this.lastDistance < t * this.speed)
		{
			float num2 = rungeKutta.RK(this.lastTime, num);
			this.lastDistance += num2;
			this.lastTime += delta;
		}
		// Reaching the curve end sets isFinished; later calls return the end point.
		this.lastTime = Mathf.Clamp(this.lastTime, 0f, 1f);
		if (this.lastTime == 1f)
		{
			this.isFinished = true;
		}
		return this.BeziersFuncsion(this.lastTime);
	}

	public override void ResetPath()
	{
		base.ResetPath();
		this.lastDistance = 0f;
		this.lastTime = 0f;
	}
}
