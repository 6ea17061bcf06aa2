/*
 * Moves along a chain of cubic Bézier segments, one between each pair of consecutive anchors, at
 * constant speed. Awake turns each segment into power-basis coefficients A, B, C and D in world
 * space. BeziersFunction evaluates the curve from a global parameter in [0, 1]. GetPosition
 * marches that parameter forward, adding up the curve's speed, until the distance travelled
 * reaches t times speed. lastDistance and lastTime persist between calls so the walk resumes
 * rather than restarts, and ResetPath rewinds it.
 */
using UnityEngine;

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
		this.PrepareBezierFunction();
	}

	private void Update()
	{
	}

	private void PrepareBezierFunction()
	{
		this.A = new Vector3[this.beziers.Length - 1];
		this.B = new Vector3[this.beziers.Length - 1];
		this.C = new Vector3[this.beziers.Length - 1];
		this.D = new Vector3[this.beziers.Length - 1];
		// The transform is read only here, so moving the object later does not move the cached
		// curve.
		Matrix4x4 localToWorldMatrix = Matrix4x4.TRS(base.transform.position, base.transform.rotation, Vector3.one);
		for (int i = 0; i < this.beziers.Length - 1; i++)
		{
			Vector3 p0 = localToWorldMatrix.MultiplyPoint3x4(this.beziers[i].position);
			Vector3 p1 = localToWorldMatrix.MultiplyPoint3x4(this.beziers[i].right.tangent);
			Vector3 p2 = localToWorldMatrix.MultiplyPoint3x4(this.beziers[i + 1].left.tangent);
			Vector3 p3 = localToWorldMatrix.MultiplyPoint3x4(this.beziers[i + 1].position);
			// Rewrites the control points p0..p3 as P(u) = A·u³ + B·u² + C·u + D.
			this.A[i] = -p0 + p1 * 3f - p2 * 3f + p3;
			this.B[i] = p0 * 3f - p1 * 6f + p2 * 3f;
			this.C[i] = -p0 * 3f + p1 * 3f;
			this.D[i] = p0;
		}
	}

	private Vector3 BeziersFunction(float t)
	{
		float segmentCount = this.beziers.Length - 1;
		t *= segmentCount;
		// With three anchors, t = 0.75 gives 1.5, so segment 1 with u = 0.5; t = 1 gives 2, which
		// is capped to segment 1 with u = 1.
		int segment = Mathf.Min(Mathf.FloorToInt(t), this.beziers.Length - 2);
		t -= segment;
		float t2 = t * t;
		float t3 = t2 * t;
		return this.A[segment] * t3 + this.B[segment] * t2 + this.C[segment] * t + this.D[segment];
	}

	/// <summary>
	/// Returns the speed |dP/dt| for the global t, the square root of the segment's squared
	/// derivative polynomial times the number of segments; it does not depend on x.
	/// </summary>
	private float dxBeziersFunction(float t, float x)
	{
		float segmentCount = this.beziers.Length - 1;
		t *= segmentCount;
		int segment = Mathf.Min(Mathf.FloorToInt(t), this.beziers.Length - 2);
		t -= segment;
		float t2 = t * t;
		float t3 = t2 * t;
		float t4 = t3 * t;
		// These are the coefficients of |3A·u² + 2B·u + C|², expanded by powers of u.
		float c4 = 9f * Vector3.Dot(this.A[segment], this.A[segment]);
		float c3 = 12f * Vector3.Dot(this.A[segment], this.B[segment]);
		float c2 = 6f * Vector3.Dot(this.A[segment], this.C[segment]) + 4f * Vector3.Dot(this.B[segment], this.B[segment]);
		float c1 = 4f * Vector3.Dot(this.B[segment], this.C[segment]);
		float c0 = Vector3.Dot(this.C[segment], this.C[segment]);
		return Mathf.Sqrt(c4 * t4 + c3 * t3 + c2 * t2 + c1 * t + c0) * segmentCount;
	}

	public override Vector3 GetPosition(float t)
	{
		float delta = this.speed / 4096f;
		RungeKutta rungeKutta = new RungeKutta(this.dxBeziersFunction, delta);
		float x = 0f;
		// Only moves forward: if the distance for t is already covered, the current point is
		// returned unchanged.
		while (this.lastDistance < t * this.speed)
		{
			float step = rungeKutta.RK(this.lastTime, x);
			this.lastDistance += step;
			this.lastTime += delta;
		}
		// The last step can overshoot the curve's end, so the parameter is capped at 1, which
		// marks the path finished.
		this.lastTime = Mathf.Clamp(this.lastTime, 0f, 1f);
		if (this.lastTime == 1f)
		{
			this.isFinished = true;
		}
		return this.BeziersFunction(this.lastTime);
	}

	public override void ResetPath()
	{
		base.ResetPath();
		this.lastDistance = 0f;
		this.lastTime = 0f;
	}
}
