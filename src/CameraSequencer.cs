/*
 * Drives the main camera between three modes: a Sequence of CameraController steps, a
 * CharacterDetail orbit around a neck position through DetailCamera, and a Fixed pose. mode is the
 * settled mode and toMode the requested one. While they differ, Update calls a To* method that
 * eases the camera toward the target pose each frame and sets mode once it is close. reserve holds
 * one further request made mid-transition. String handlers for mode requests, pinch, pan and
 * device rotation parse gesture messages and adjust the detail camera. An introduction flag holds
 * the current controller and freezes everything until ResetIntroduction clears it.
 */
using System;
using UnityEngine;

public partial class CameraSequencer : MonoBehaviour
{
	public enum CameraSequencerMode
	{
		Sequence,
		CharacterDetail,
		Fixed,
		Invalid
	}

	public bool useGyro;

	public bool isLoop;

	public Vector3 initialPosition;

	public Quaternion initialRotation;

	public CameraSequencerData[] sequencerData;

	public int current;

	public CameraSequencer.CameraSequencerMode mode;

	public CameraSequencer.CameraSequencerMode toMode;

	/// <summary>
	/// Invalid means no request is queued behind the current transition.
	/// </summary>
	public CameraSequencer.CameraSequencerMode reserve = CameraSequencer.CameraSequencerMode.Invalid;

	private float defaultFieldOfView;

	private bool isIntroduction;

	public float detailDistance = 3.5f;

	/// <summary>
	/// Zoom factor committed at the end of a pinch; the field of view is the default divided by it.
	/// </summary>
	private float pinchScale = 1f;

	/// <summary>
	/// Zoom factor of the pinch in progress, committed to pinchScale on End.
	/// </summary>
	private float lastPinchScale = 1f;

	private float lastScale = 1f;

	/// <summary>
	/// Used as the lower field-of-view limit in degrees when pinching.
	/// </summary>
	public float pinchScaleMin = 10f;

	public float pinchScaleMax = 80f;

	public float offsetMargin = 1f;

	public bool isUseMinLatitude;

	public bool isUseOffset;

	private Vector2 defaultRotation = Vector2.zero;

	private Vector2 panRotation = Vector2.zero;

	private Vector2 lastPan = Vector2.zero;

	/// <summary>
	/// Holds the last 16 pan samples; the length must stay a power of two because Pan indexes it
	/// with a bit mask.
	/// </summary>
	private Vector2[] buffer = new Vector2[16];

	private int bufferIndex;

	public DetailCamera detailCamera;

	public FixedCamera fixedCamera;

	private Formation dancers;

	private void Awake()
	{
		this.isIntroduction = SaveData.isIntroduction;
		// Written before Start reads it back, so the first target mode is Sequence.
		PlayerPrefs.SetInt("camera_preference", (int)CameraSequencer.CameraSequencerMode.Sequence);
		this.initialPosition = Camera.main.transform.position;
		this.initialRotation = Camera.main.transform.rotation;
	}

	private void Start()
	{
		this.detailCamera = new DetailCamera(this.isUseMinLatitude);
		this.fixedCamera = new FixedCamera(Camera.main.transform);
		// Every controller in the scene is switched off so only the current sequence step runs.
		CameraController[] cameraControllers = UnityEngine.Object.FindObjectsOfType(typeof(CameraController)) as CameraController[];
		foreach (CameraController cameraController in cameraControllers)
		{
			cameraController.enabled = false;
		}
		this.defaultFieldOfView = Camera.main.fieldOfView;
		this.pinchScale = 1f;
		this.lastPinchScale = 1f;
		this.defaultRotation = Vector2.zero;
		this.panRotation = Vector2.zero;
		// Without sequence steps, the camera goes straight to the detail orbit.
		if (this.sequencerData.Length == 0)
		{
			this.toMode = CameraSequencer.CameraSequencerMode.CharacterDetail;
			this.mode = CameraSequencer.CameraSequencerMode.Invalid;
			this.reserve = CameraSequencer.CameraSequencerMode.Invalid;
		}
		else
		{
			this.sequencerData[this.current].controller.ResetCameraController();
			this.sequencerData[this.current].controller.enabled = true;
			if (!PlayerPrefs.HasKey("camera_preference") || PlayerPrefs.GetInt("camera_preference") == (int)CameraSequencer.CameraSequencerMode.Invalid)
			{
				PlayerPrefs.SetInt("camera_preference", (int)CameraSequencer.CameraSequencerMode.Sequence);
			}
			this.toMode = (CameraSequencer.CameraSequencerMode)PlayerPrefs.GetInt("camera_preference");
			// mode is set to Invalid so that toMode differs and the first Update runs a
			// transition.
			this.mode = CameraSequencer.CameraSequencerMode.Invalid;
			this.reserve = CameraSequencer.CameraSequencerMode.Invalid;
			if (!this.isIntroduction)
			{
				if (this.toMode == CameraSequencer.CameraSequencerMode.Sequence)
				{
					this.sequencerData[this.current].controller.SendMessage("StartController");
				}
			}
		}
	}

	private void ResetIntroduction()
	{
		if (this.isIntroduction)
		{
			this.isIntroduction = false;
		}
	}

	private void UpdateCamera()
	{
		if (this.isIntroduction)
		{
			if (this.sequencerData.Length > 0)
			{
				CameraController controller = this.sequencerData[this.current].controller;
				controller.isHold = true;
			}
			return;
		}
		if (this.toMode == this.mode)
		{
			// A queued request takes effect only after the transition in progress has settled;
			// mode becomes Invalid so the next frame starts a new transition.
			if (this.reserve != CameraSequencer.CameraSequencerMode.Invalid)
			{
				this.toMode = this.reserve;
				this.mode = CameraSequencer.CameraSequencerMode.Invalid;
				this.reserve = CameraSequencer.CameraSequencerMode.Invalid;
				return;
			}
			switch (this.mode)
			{
			case CameraSequencer.CameraSequencerMode.Sequence:
				this.Sequence();
				break;
			case CameraSequencer.CameraSequencerMode.CharacterDetail:
				this.CharacterDetail();
				break;
			case CameraSequencer.CameraSequencerMode.Fixed:
				this.Fixed();
				break;
			}
		}
		else
		{
			switch (this.toMode)
			{
			case CameraSequencer.CameraSequencerMode.Sequence:
				this.ToSequence();
				break;
			case CameraSequencer.CameraSequencerMode.CharacterDetail:
				this.ToCharacterDetail();
				break;
			case CameraSequencer.CameraSequencerMode.Fixed:
				this.ToFixed();
				break;
			}
		}
	}

	private void Update()
	{
		this.UpdateCamera();
	}

	private void ResetCamera()
	{
		if (this.toMode == this.mode)
		{
			switch (this.mode)
			{
			case CameraSequencer.CameraSequencerMode.Sequence:
				break;
			case CameraSequencer.CameraSequencerMode.CharacterDetail:
				break;
			case CameraSequencer.CameraSequencerMode.Fixed:
				break;
			}
		}
	}

	private void ToSequence()
	{
		CameraController controller = this.sequencerData[this.current].controller;
		if (controller == null)
		{
			Debug.Log("'currentCamera' is null");
			return;
		}
		Vector3 position;
		Vector3 lookAt;
		Quaternion rotation;
		if (!controller.GetCameraInformation(out position, out lookAt, out rotation))
		{
			return;
		}
		Transform transform = Camera.main.transform;
		// Each frame covers an eighth of the remaining gap: 8 units away becomes 7, then 6.125.
		transform.position = Vector3.Lerp(transform.position, position, 0.125f);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 0.125f);
		if (this.pinchScale != 1f)
		{
			this.RecoverPinch();
		}
		// Settles within about 0.03 units and 0.01 degrees, once the pinch zoom has also returned
		// to 1. detailCamera is marked uninitialised so the next detail transition re-seeds from
		// the camera.
		if ((position - transform.position).sqrMagnitude < 0.001f && Quaternion.Angle(rotation, transform.rotation) < 0.01f && this.pinchScale == 1f)
		{
			transform.position = position;
			transform.rotation = rotation;
			this.mode = CameraSequencer.CameraSequencerMode.Sequence;
			controller.isHold = false;
			this.detailCamera.initialized = false;
		}
	}

	private void Sequence()
	{
		bool isPositionDone = false;
		bool isTargetDone = false;
		// condition picks which pair of done flags to read; type then combines the position and
		// target flags.
		switch (this.sequencerData[this.current].condition)
		{
		case CameraSequencerData.Condition.IsFinished:
			isPositionDone = this.sequencerData[this.current].controller.isPositionFinished;
			isTargetDone = this.sequencerData[this.current].controller.isTargetFinished;
			break;
		case CameraSequencerData.Condition.IsLooped:
			isPositionDone = this.sequencerData[this.current].controller.isPositionLooped;
			isTargetDone = this.sequencerData[this.current].controller.isTargetLooped;
			break;
		case CameraSequencerData.Condition.IsLoopCountGreaterEqual:
			isPositionDone = (this.sequencerData[this.current].controller.countPositionLoop >= this.sequencerData[this.current].loopCount);
			isTargetDone = (this.sequencerData[this.current].controller.countTargetLoop >= this.sequencerData[this.current].loopCount);
			break;
		}
		bool isStepFinished = false;
		switch (this.sequencerData[this.current].type)
		{
		case CameraSequencerData.Type.Position:
			isStepFinished = isPositionDone;
			break;
		case CameraSequencerData.Type.Target:
			isStepFinished = isTargetDone;
			break;
		case CameraSequencerData.Type.PositionAndTarget:
			isStepFinished = (isPositionDone && isTargetDone);
			break;
		case CameraSequencerData.Type.PositionOrTarget:
			isStepFinished = (isPositionDone || isTargetDone);
			break;
		default:
			isStepFinished = false;
			break;
		}
		if (isStepFinished)
		{
			this.sequencerData[this.current].controller.enabled = false;
			// Tries at most one pass over the steps to find the next one to play.
			for (int i = 0; i < this.sequencerData.Length; i++)
			{
				this.current++;
				if (this.isLoop)
				{
					this.current %= this.sequencerData.Length;
				}
				// Past the end without isLoop, the sequence stops: the index goes back to 0 and
				// this component disables itself, which Restart undoes.
				if (this.current >= this.sequencerData.Length)
				{
					this.current = 0;
					base.enabled = false;
				}
				// onlyFirst steps are skipped while searching for the next step.
				if (!this.sequencerData[this.current].onlyFirst)
				{
					// Random.Range with ints returns 0 to 99, so probability 100 always plays, 0
					// never plays and 30 plays three times in ten.
					if (this.sequencerData[this.current].probability > UnityEngine.Random.Range(0, 100))
					{
						break;
					}
				}
			}
			// If no step passed, current is simply the last index tried. The new controller's
			// enabled state follows this component, so after the sequence stops the reset
			// controller stays off.
			this.sequencerData[this.current].controller.ResetCameraController();
			this.sequencerData[this.current].controller.enabled = this.enabled;
		}
	}

	private void ToCharacterDetail()
	{
		if (this.sequencerData.Length > 0)
		{
			CameraController controller = this.sequencerData[this.current].controller;
			controller.isHold = true;
		}
		// Only on the first entry since leaving detail mode is the orbit re-seeded from the
		// current camera position and neck, with its latitude clamped.
		if (!this.detailCamera.initialized)
		{
			Vector3 neck;
			// Its bool result is ignored here, unlike in CharacterDetail.
			this.GetNeckPosition(out neck);
			this.detailCamera.SetLocation(Camera.main.transform.position, neck);
			float minLatitude = this.detailCamera.GetMinLatitude(this.detailDistance);
			this.detailCamera.latitude = Mathf.Clamp(this.detailCamera.latitude, minLatitude, this.detailCamera.maxLatitude);
			this.panRotation = Vector2.zero;
		}
		Vector3 position;
		Quaternion rotation;
		if (this.useGyro)
		{
			this.detailCamera.GetPositionWithGyro(this.detailDistance, out position, out rotation);
		}
		else
		{
			this.detailCamera.GetPosition(this.detailDistance, out position, out rotation);
		}
		Transform transform = Camera.main.transform;
		// Closes a quarter of the remaining gap per frame, so this settles faster than ToSequence.
		transform.position = Vector3.Lerp(transform.position, position, 0.25f);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 0.25f);
		Camera.main.fieldOfView = this.detailCamera.fieldOfView;
		if ((position - transform.position).sqrMagnitude < 0.001f && Quaternion.Angle(rotation, transform.rotation) < 0.01f)
		{
			transform.position = position;
			transform.rotation = rotation;
			this.mode = CameraSequencer.CameraSequencerMode.CharacterDetail;
		}
	}

	private void CharacterDetail()
	{
		Vector3 detailNeck;
		// Latitude is clamped again only when UpdateLookAt returns true for the current neck
		// position.
		if (this.GetNeckPosition(out detailNeck) && this.detailCamera.UpdateLookAt(detailNeck))
		{
			float minLatitude = this.detailCamera.GetMinLatitude(this.detailDistance);
			this.detailCamera.latitude = Mathf.Clamp(this.detailCamera.latitude, minLatitude, this.detailCamera.maxLatitude);
		}
		float minOffsetY;
		float maxOffsetY;
		this.detailCamera.GetMinMaxOffset(this.detailDistance, this.offsetMargin, out minOffsetY, out maxOffsetY);
		Vector3 offset = this.detailCamera.offset;
		// Keeps the vertical offset that Pan accumulates within the range the detail camera allows
		// for the current distance and margin.
		offset.y = Mathf.Clamp(offset.y, minOffsetY, maxOffsetY);
		this.detailCamera.offset = offset;
		Vector3 position;
		Quaternion rotation;
		if (this.useGyro)
		{
			this.detailCamera.GetPositionWithGyro(this.detailDistance, out position, out rotation);
		}
		else
		{
			this.detailCamera.GetPosition(this.detailDistance, out position, out rotation);
		}
		if (this.isUseOffset)
		{
			// The offset is in camera space, so it is rotated before being added.
			position += rotation * this.detailCamera.offset;
		}
		Transform transform = Camera.main.transform;
		// Set directly without easing, since this runs on every settled frame.
		transform.position = position;
		transform.rotation = rotation;
		Camera.main.fieldOfView = this.detailCamera.fieldOfView;
	}

	private void ToFixed()
	{
		CameraController controller = this.sequencerData[this.current].controller;
		controller.isHold = true;
		Transform transform = Camera.main.transform;
		transform.position = Vector3.Lerp(transform.position, this.fixedCamera.position, 0.25f);
		transform.rotation = Quaternion.Slerp(transform.rotation, this.fixedCamera.rotation, 0.25f);
		if ((this.fixedCamera.position - transform.position).sqrMagnitude < 0.001f && Quaternion.Angle(this.fixedCamera.rotation, transform.rotation) < 0.01f)
		{
			transform.position = this.fixedCamera.position;
			transform.rotation = this.fixedCamera.rotation;
			this.mode = CameraSequencer.CameraSequencerMode.Fixed;
			// As in ToSequence, the next detail transition re-seeds its orbit.
			this.detailCamera.initialized = false;
		}
	}

	private void Fixed()
	{
	}

	private void ToCameraSequencerMode(string stringToCamera)
	{
		int modeValue;
		string[] values = stringToCamera.Split(new char[]
		{
			','
		}, StringSplitOptions.RemoveEmptyEntries);
		// Accepts exactly one integer, such as "2"; "1,2" or text is ignored. The value is cast to
		// the mode enum as it is.
		if (values.Length != 1 || !int.TryParse(values[0], out modeValue))
		{
			return;
		}
		if (this.sequencerData.Length == 0)
		{
			return;
		}
		// When settled, a different mode starts a transition. Mid-transition, a request overwrites
		// reserve unless it matches the target or the queued mode, so only the latest request
		// waits.
		if (this.toMode == this.mode)
		{
			if (this.mode == (CameraSequencer.CameraSequencerMode)modeValue)
			{
				return;
			}
			this.toMode = (CameraSequencer.CameraSequencerMode)modeValue;
			this.mode = CameraSequencer.CameraSequencerMode.Invalid;
		}
		else
		{
			if (this.reserve == (CameraSequencer.CameraSequencerMode)modeValue || this.toMode == (CameraSequencer.CameraSequencerMode)modeValue)
			{
				return;
			}
			this.reserve = (CameraSequencer.CameraSequencerMode)modeValue;
		}
	}

	private void ChangeCameraSequencerMode()
	{
		if (this.toMode == this.mode)
		{
			// Ignored mid-transition; otherwise the stored preference becomes the new target.
			this.toMode = (CameraSequencer.CameraSequencerMode)PlayerPrefs.GetInt("camera_preference");
			this.mode = CameraSequencer.CameraSequencerMode.Invalid;
		}
	}

	public void Restart()
	{
		base.enabled = true;
		this.sequencerData[this.current].controller.enabled = true;
	}

	private void ApplyOrientation(ref float x, ref float y)
	{
	}

	private void Pinch(string stringScale)
	{
		if (this.toMode != this.mode)
		{
			return;
		}
		// Messages are "Start<scale>", "<scale>" and "End", with scale relative to the gesture's
		// start; End commits the gesture's zoom.
		if (stringScale == "End")
		{
			this.pinchScale = this.lastPinchScale;
			return;
		}
		bool isStart = stringScale.StartsWith("Start");
		if (isStart)
		{
			stringScale = stringScale.Substring("Start".Length);
		}
		// The prefix is stripped first, but sequence mode ignores pinching.
		if (this.mode == CameraSequencer.CameraSequencerMode.Sequence)
		{
			return;
		}
		float scale;
		if (!float.TryParse(stringScale, out scale))
		{
			return;
		}
		// With default 60, pinchScale 1 and scale 2, the view narrows to 30 and lastPinchScale
		// becomes 2. Scale 0.5 gives 120, clamped to 80, so lastPinchScale is 0.75.
		float fieldOfView = Mathf.Clamp(this.defaultFieldOfView / (this.pinchScale * scale), this.pinchScaleMin, this.pinchScaleMax);
		this.detailCamera.fieldOfView = fieldOfView;
		this.lastPinchScale = this.defaultFieldOfView / fieldOfView;
		float minLatitude = this.detailCamera.GetMinLatitude(this.detailDistance);
		this.detailCamera.latitude = Mathf.Clamp(this.detailCamera.latitude, minLatitude, this.detailCamera.maxLatitude);
		// Plays the camera sound at the gesture's start, and again each time the inverse zoom
		// moves more than 0.2 from where it last played.
		if (isStart || Mathf.Abs(1f / this.lastPinchScale - this.lastScale) > 0.2f)
		{
			SEManager.sharedInstance.SendMessage("Play", SEManager.SEID.CameraOperation);
			this.lastScale = 1f / this.lastPinchScale;
		}
	}

	private bool RecoverPinch()
	{
		// Clamps the factor to the zoom range the field-of-view limits allow, then moves it a
		// quarter of the way back to 1 per call: 2 becomes 1.75, then 1.5625.
		this.pinchScale = Mathf.Clamp(this.pinchScale, this.defaultFieldOfView / this.pinchScaleMax, this.defaultFieldOfView / this.pinchScaleMin);
		this.pinchScale = Mathf.Lerp(this.pinchScale, 1f, 0.25f);
		Camera.main.fieldOfView = this.defaultFieldOfView / this.pinchScale;
		float difference = this.pinchScale - 1f;
		if (difference * difference < 0.0001f)
		{
			this.pinchScale = 1f;
			Camera.main.fieldOfView = this.defaultFieldOfView;
			return true;
		}
		return false;
	}

	private void Pan(string stringVelocity)
	{
		if (this.toMode != this.mode)
		{
			return;
		}
		if (stringVelocity == "End")
		{
			return;
		}
		bool isStart = stringVelocity.StartsWith("Start");
		if (isStart)
		{
			// A new gesture drops the old samples so the average starts fresh.
			stringVelocity = stringVelocity.Substring("Start".Length);
			Array.Clear(this.buffer, 0, this.buffer.Length);
			this.bufferIndex = 0;
		}
		if (this.mode == CameraSequencer.CameraSequencerMode.Sequence)
		{
			return;
		}
		if (this.mode == CameraSequencer.CameraSequencerMode.CharacterDetail)
		{
			string[] values = stringVelocity.Split(new char[]
			{
				','
			}, StringSplitOptions.RemoveEmptyEntries);
			float x;
			float y;
			int kind;
			// The payload is "x,y,kind": kind 1 orbits, kind 2 shifts the vertical offset, and any
			// other kind is ignored.
			if (!(values.Length != 3) && float.TryParse(values[0], out x) && float.TryParse(values[1], out y) && int.TryParse(values[2], out kind))
			{
				this.ApplyOrientation(ref x, ref y);
				if (kind == 1)
				{
					// The mask wraps the index into 0..15, so the buffer acts as a ring of the
					// latest 16 samples.
					this.buffer[this.bufferIndex & this.buffer.Length - 1] = new Vector2(x, y);
					this.bufferIndex++;
					// Until 16 samples have arrived, only the filled slots are averaged, which
					// smooths jittery deltas.
					int count = Mathf.Min(this.bufferIndex, this.buffer.Length);
					Vector2 mean = Vector2.zero;
					for (int i = 0; i < count; i++)
					{
						mean += this.buffer[i];
					}
					mean /= count;
					float minLatitude = this.detailCamera.GetMinLatitude(this.detailDistance);
					// Horizontal motion turns longitude freely; vertical motion changes latitude
					// within the limits for the current distance.
					this.detailCamera.longitude -= mean.x * 0.0002f;
					this.detailCamera.latitude = Mathf.Clamp(this.detailCamera.latitude - mean.y * 0.00015f, minLatitude, this.detailCamera.maxLatitude);
					Vector2 pan = new Vector2(this.detailCamera.longitude, this.detailCamera.latitude);
					// The sound repeats only after the orbit has moved more than 0.6 since it last
					// played.
					if (isStart || Vector2.Distance(pan, this.lastPan) > 0.6f)
					{
						SEManager.sharedInstance.SendMessage("Play", SEManager.SEID.CameraOperation);
						this.lastPan = pan;
					}
				}
				else if (kind == 2)
				{
					Vector3 offset = this.detailCamera.offset;
					offset.y += y * 0.0001f;
					this.detailCamera.offset = offset;
				}
			}
		}
	}

	private bool RecoverPan()
	{
		// Each axis is clamped to ±15 degrees, then eased a quarter of the way back to zero per
		// call on top of defaultRotation, keeping the camera's roll.
		this.panRotation.x = Mathf.Clamp(this.panRotation.x, -15f, 15f);
		this.panRotation.y = Mathf.Clamp(this.panRotation.y, -15f, 15f);
		this.panRotation = Vector2.Lerp(this.panRotation, Vector2.zero, 0.25f);
		Transform transform = Camera.main.transform;
		float yaw = this.defaultRotation.x + this.panRotation.x;
		float pitch = this.defaultRotation.y + this.panRotation.y;
		transform.rotation = Quaternion.Euler(pitch, yaw, transform.rotation.eulerAngles.z);
		float sqrMagnitude = this.panRotation.sqrMagnitude;
		// Once settled, the current sequence step is released from hold.
		if (sqrMagnitude < 0.0001f)
		{
			this.panRotation = Vector2.zero;
			this.sequencerData[this.current].controller.isHold = false;
			return true;
		}
		return false;
	}

	private void DeviceRotated(string stringAngle)
	{
		int angle;
		if (!int.TryParse(stringAngle, out angle))
		{
			return;
		}
		// 0 maps to portrait, 90 to landscape left and 270 to landscape right; any other angle
		// leaves the orientation unchanged.
		if (angle != 0)
		{
			if (angle != 90)
			{
				if (angle == 270)
				{
					Screen.orientation = ScreenOrientation.LandscapeRight;
				}
			}
			else
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
		}
		else
		{
			Screen.orientation = ScreenOrientation.Portrait;
		}
	}
}
