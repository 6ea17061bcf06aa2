/*
 * Moves a point along the segment from start to end, which are given in this object's local space,
 * at speed units per second. GetPosition turns time t into a distance according to wrap, updates
 * isFinished or isLooped, and returns the point in world space. It stores t so the next call can
 * detect a new cycle, and ResetPath clears that stored value. ExecuteInEditMode lets the component
 * run in the editor too.
 */
using UnityEngine;


[ExecuteInEditMode]
public class LinearPath : PathBase
{
	public Vector3 start;
	public Vector3 end;

	float lastT;

	public LinearPath ()
	{
		// Seven flags, one per wrap mode in enum order, all true.
		SetPathWrapModeEnable (true, true, true, true, true, true, true);
	}

	void Update ()
	{
	}

	public override Vector3 GetPosition (float t)
	{
		var v = end - start;

		// A zero-length segment returns start as it is, untransformed and with no flag changes.
		if (v.sqrMagnitude == 0) {
			return start;
		}

		float length = v.magnitude;
		// Seconds needed to cover the segment. A length of 4 at speed 2 gives a total of 2.
		float total = length / speed;
		float tt = t;
		switch (wrap) {
		case PathWrapMode.Once:
			tt = Mathf.Clamp (t, 0, total);
			break;
		case PathWrapMode.OnceSmoothStart:
			tt = Mathf.Clamp (t, 0, total);
			// Ease-in: at half of total the point has covered about 29% of the distance.
			tt = (Mathf.Sin (tt / total * Mathf.PI / 2f - Mathf.PI / 2f) + 1f) * total;
			break;
		case PathWrapMode.OnceSmoothEnd:
			tt = Mathf.Clamp (t, 0, total);
			// Ease-out: the quarter sine reaches about 71% of the distance at half time.
			tt = Mathf.Sin (tt / total * Mathf.PI / 2f) * total;
			break;
		case PathWrapMode.OnceSmooth:
			tt = Mathf.Clamp (t, 0, total);
			// Eases at both ends and passes exactly midway at half time.
			tt = (Mathf.Sin (tt / total * Mathf.PI - Mathf.PI / 2f) + 1f) / 2f * total;
			break;
		case PathWrapMode.Loop:
			tt = Mod (t, total);
			break;
		case PathWrapMode.PingPong:
			// Triangle wave over 2·total. With total 2 and t 3, Mod gives 3, which folds back to
			// 1.
			tt = Mod (t, total * 2f);
			if (tt > total) {
				tt = total * 2 - tt;
			}
			break;
		case PathWrapMode.PingPongSmooth:
			tt = Mod (t, total * 2);
			// The sine runs one full period over 2·total, moving out to end and smoothly back to
			// start.
			tt = (Mathf.Sin (tt / total * Mathf.PI - Mathf.PI / 2f) + 1f) / 2f * total;
			break;
		}

		switch (wrap) {
		case PathWrapMode.Once:
		case PathWrapMode.OnceSmoothStart:
		case PathWrapMode.OnceSmoothEnd:
		case PathWrapMode.OnceSmooth:
			isFinished = (t >= total);
			break;
		case PathWrapMode.Loop:
			// True for one call only, when t enters a new cycle. If it was already true on the
			// previous call, it drops back to false.
			isLooped = (!isLooped) && (Mathf.Floor (lastT / total) < Mathf.Floor (t / total));
			break;
		case PathWrapMode.PingPong:
		case PathWrapMode.PingPongSmooth:
			isLooped = (!isLooped) && (Mathf.Floor (lastT / total / 2f) < Mathf.Floor (t / total / 2f));
			break;
		}

		v = Vector3.Lerp (start, end, tt / total);

		// transform local to world
		Matrix4x4 lookTrans = Matrix4x4.TRS (transform.position, transform.rotation, Vector3.one);
		lastT = t;
		// Position and rotation apply, but scale does not, because TRS is built with unit scale.
		return lookTrans.MultiplyPoint3x4 (v);
	}

	public override void ResetPath ()
	{
		base.ResetPath ();

		lastT = 0;
	}

	public void Exchange ()
	{
		Vector3 buff = start;
		start = end;
		end = buff;
	}
}
