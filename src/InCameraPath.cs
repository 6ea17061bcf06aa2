/*
 * Acts as a PathBase whose position tracks a bounding box around this object's children as the
 * main camera sees it. Each GetPosition call projects the box corners into the viewport and finds
 * where to recentre if the box crosses the margin rectangle. It then eases lastPosition toward
 * that point. Unless paused, Update counts down time and refreshes the box. GetPosition marks the
 * path finished when the countdown ends and jumps to the box centre after a reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InCameraPath : PathBase
{
	/// <summary>
	/// Seconds before GetPosition sets isFinished. Start and ResetPath copy it into timer.
	/// </summary>
	public float time;
	float timer;
	bool isInitialized;
	public Bounds bounds;
	/// <summary>
	/// When true, UpdateBounds moves the box 25% of the way toward the new bounds on each call
	/// instead of jumping there.
	/// </summary>
	public bool intarpolationBounds = false;
	public GameObject testCubePrefab;
	public GameObject testSpherePrefab;
	GameObject testCube;
	GameObject testSphere;
	public Vector3 lastPosition;

	public enum InterpolationMode
	{
		MoveTowards,
		Lerp
	}
	public InterpolationMode interpolationMode;

	public bool debugBox = true;

	/// <summary>
	/// Reading this creates or shows the debug cube and sphere when debugBox is on, and hides them
	/// when it is off. Both prefabs must be set while debugBox is true.
	/// </summary>
	bool isDebugObject
	{
		get { 
			if (debugBox) {
				if (testCube == null) {
					testCube = (GameObject)Instantiate (testCubePrefab);
				} else if (!testCube.activeSelf) {
					testCube.SetActive (true);
				}
				if (testSphere == null) {
					testSphere = (GameObject)Instantiate (testSpherePrefab);
				} else if (!testSphere.activeSelf) {
					testSphere.SetActive (true);
				}
			} else {
				if (testCube != null && testCube.activeSelf) {
					testCube.SetActive (false);
				}
				if (testSphere != null && testSphere.activeSelf) {
					testSphere.SetActive (false);
				}
			}
			return debugBox;
		}
	}

	/// <summary>
	/// Step used by GetPosition on each call. In MoveTowards mode it is a distance; in Lerp mode it
	/// is a fraction of the remaining gap.
	/// </summary>
	public float interpolationRate = 0.01f;

	/// <summary>
	/// Margin on each side of the viewport. (0.1, 0) gives a target rectangle from x 0.1 to 0.9 and
	/// from y 0 to 1.
	/// </summary>
	public Vector2 spaceOfView = new Vector2 (0.1f, 0.0f);
	Vector2 fieldOfView;
	Rect rectOfView;
	bool isPause;
	/// <summary>
	/// Upper limit on the length of the box's extents vector.
	/// </summary>
	public float sizeOfBounds = 5.0f;

	public InCameraPath ()
	{
		// Enables only the first PathWrapMode, in the order Enum.GetValues gives.
		SetPathWrapModeEnable (true, false, false, false, false, false, false);
	}

	void Awake ()
	{
		// Fixed default box. UpdateBounds restores it whenever there are no children.
		bounds.center = new Vector3 (0, 0.4969486f, -0.04674252f);
		bounds.size = Vector3.one;
	}

	void Start ()
	{
		timer = time;
		isInitialized = true;
		rectOfView = new Rect (spaceOfView.x, spaceOfView.y, 1.0f - spaceOfView.x * 2f, 1.0f - spaceOfView.y * 2f);

		var left = Camera.main.ViewportToWorldPoint (new Vector3 (rectOfView.xMin, 0.5f, 1f));
		var right = Camera.main.ViewportToWorldPoint (new Vector3 (rectOfView.xMax, 0.5f, 1f));
		var top = Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, rectOfView.yMax, 1f));
		var bottom = Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, rectOfView.yMin, 1f));
		var center = Camera.main.transform.position;

		left = (left - center).normalized;
		right = (right - center).normalized;
		top = (top - center).normalized;
		bottom = (bottom - center).normalized;

		// Angle in degrees between the unit directions to opposite margin edges, sampled at
		// viewport depth 1.
		fieldOfView.x = Mathf.Acos (Vector3.Dot (left, right)) * Mathf.Rad2Deg;
		fieldOfView.y = Mathf.Acos (Vector3.Dot (top, bottom)) * Mathf.Rad2Deg;
		lastPosition = new Vector3 (0, 0.4969486f, -0.04674252f);
	}


	/// <summary>
	/// Refreshes the box and snaps the tracked point to its centre.
	/// </summary>
	void PrepareCamera ()
	{
		UpdateBounds ();

		lastPosition = bounds.center;
	}

	void Update ()
	{
		if (isPause) {
			return;
		}
		// The countdown stops at zero, and GetPosition treats zero as finished.
		timer -= Time.deltaTime;
		if (timer <= 0f) {
			timer = 0f;
		}

		// With no children UpdateBounds restores the default box.
		UpdateBounds ();
	}

	void StartInCameraPath ()
	{
		isPause = false;
	}

	void PauseInCameraPath ()
	{
		isPause = true;
	}

	/// <summary>
	/// Yields the eight corners of the current box: four at min.y, then four at max.y.
	/// </summary>
	IEnumerable<Vector3> GetCorners ()
	{
		var min = bounds.min;
		var max = bounds.max;

		yield return min;
		yield return new Vector3 (min.x, min.y, max.z);
		yield return new Vector3 (max.x, min.y, max.z);
		yield return new Vector3 (max.x, min.y, min.z);
		yield return new Vector3 (min.x, max.y, min.z);
		yield return new Vector3 (min.x, max.y, max.z);
		yield return max;
		yield return new Vector3 (max.x, max.y, min.z);
	}

	float Average (params float[] values)
	{
		float ret = 0;
		foreach (var value in values) {
			ret += value;
		}
		return (ret / values.Length);
	}

	public override Vector3 GetPosition (float t)
	{
		// Applies only after Start has run, so sampling before Start never finishes the path.
		if (isInitialized) {
			if (timer <= 0f) {
				isFinished = true;
			}
		}

		// Reading isReset clears it, so only the first call after ResetPath snaps to the box
		// centre.
		if (isReset) {
			lastPosition = bounds.center;
			return lastPosition;
		}

		// min and max keep the corners with the smallest and largest viewport x. top and bottom
		// keep the corners with the smallest and largest viewport y.
		Vector3 min = new Vector3 (Mathf.Infinity, 0, 0);
		Vector3 max = new Vector3 (Mathf.NegativeInfinity, 0, 0);
		Vector3 top = new Vector3 (0, Mathf.Infinity, 0);
		Vector3 bottom = new Vector3 (0, Mathf.NegativeInfinity, 0);
		foreach (var v in GetCorners()) {
			var p = Camera.main.WorldToViewportPoint (v);
			if (min.x > p.x) {
				min = p;
			}
			if (max.x < p.x) {
				max = p;
			}
			if (top.y > p.y) {
				top = p;
			}
			if (bottom.y < p.y) {
				bottom = p;
			}
		}

		float viewX = 0.5f;
		float viewY = 0.5f;

		// If the box crosses both side margins, the target is the middle of its extremes. If it
		// crosses only the left margin, the target is its left edge plus half the rectangle width;
		// with a 0.1 to 0.9 rectangle and min.x 0.05 that gives 0.45. Crossing only the right
		// margin is the mirror case, and otherwise 0.5 means no change.
		if ((min.x <= rectOfView.xMin) && (rectOfView.xMax <= max.x)) {
			viewX = (min.x + max.x) / 2f;
		} else if (min.x <= rectOfView.xMin) {
			viewX = min.x + (rectOfView.xMax - rectOfView.xMin) / 2f;
		} else if (rectOfView.xMax <= max.x) {
			viewX = max.x - (rectOfView.xMax - rectOfView.xMin) / 2f;
		}

		// Same rule vertically, using the lowest and highest projected corners.
		if ((top.y <= rectOfView.yMin) && (rectOfView.yMax <= bottom.y)) {
			viewY = (top.y + bottom.y) / 2f;
		} else if (top.y <= rectOfView.yMin) {
			viewY = top.y + (rectOfView.yMax - rectOfView.yMin) / 2f;
		} else if (rectOfView.yMax <= bottom.y) {
			viewY = bottom.y - (rectOfView.yMax - rectOfView.yMin) / 2f;
		}

		// The target lies 2.5 units from the camera along the ray through the chosen viewport
		// point.
		var nextCenter = Camera.main.ViewportToWorldPoint (new Vector3 (viewX, viewY, 2.5f));

		// When both axes are exactly 0.5, the box fits inside the margins and lastPosition stays
		// where it is.
		if (viewX != 0.5f || viewY != 0.5f) {
			if (interpolationMode == InterpolationMode.MoveTowards) {
				lastPosition = Vector3.MoveTowards (lastPosition, nextCenter, interpolationRate);
			} else {
				lastPosition = Vector3.Lerp (lastPosition, nextCenter, interpolationRate);
			}
		}
		if (isDebugObject) {
			testSphere.transform.position = nextCenter;
		}
		return lastPosition;
	}

	/// <summary>
	/// Rescales the box centre's height, relative to the first child, by that child's Appearance
	/// scale. For example, centre y 1, child y 0 and scale 2 give 0.5. The first child must carry
	/// an Appearance.
	/// </summary>
	public Vector3 GetBoundsCenter ()
	{
		var center = bounds.center;

		if (transform.childCount > 0) {
			var trans = transform.GetChild (0);
			var appearance = trans.GetComponent<Appearance> ();
			float footY = center.y - trans.position.y;
			footY /= appearance.scale;
			center.y = footY + trans.position.y;
		}
		return center;
	}

	/// <summary>
	/// Restarts the countdown as well as clearing the base flags.
	/// </summary>
	public override void ResetPath ()
	{
		base.ResetPath ();

		timer = time;
	}

	public void UpdateBounds ()
	{
		var newBounds = new Bounds ();

		var childCount = transform.childCount;
		if (childCount == 0) {
			bounds.center = new Vector3 (0, 0.4969486f, -0.04674252f);
			bounds.size = Vector3.one;
			return;
		}

		for (int i = 0; i < childCount; i++) {
			var child = transform.GetChild (i);
			// Children with no collider anywhere beneath them are left out of the box.
			var collider = child.GetComponentInChildren<Collider> ();
			if (collider == null) {
				continue;
			}
			var appearance = child.GetComponent<AppearanceBase> ();
			// An AppearanceBase that is not isOver supplies its own bounds. Otherwise the
			// collider's world bounds are used.
			if (appearance != null && !appearance.isOver) {
				newBounds = BoundsUtility.EncapsulateExtension (newBounds, appearance.bounds);
			} else {
				newBounds = BoundsUtility.EncapsulateExtension (newBounds, collider.bounds);
			}
		}

		var extents = newBounds.extents;
		// Caps the half-size of the box. Extents (6, 8, 0) have length 10, so with sizeOfBounds 5
		// they become (3, 4, 0).
		if (extents.magnitude > sizeOfBounds) {
			newBounds.extents = newBounds.extents.normalized * sizeOfBounds;
		}

		if (intarpolationBounds) {
			bounds = new Bounds (
				Vector3.Lerp (bounds.center, newBounds.center, 0.25f), 
				Vector3.Lerp (bounds.size, newBounds.size, 0.25f));
		} else {
			bounds = newBounds;
		}

		if (isDebugObject) {
			testCube.transform.position = bounds.center;
		}

		if (isDebugObject) {
			testCube.transform.localScale = bounds.size;
		}
	}
}
