/*
 * Turns each frame's touches and accelerometer reading into gestures, which are sent as messages
 * to the dancers, the camera sequencer and the UI manager. Once enabled, Update checks for a shake
 * first. It then runs each recognizer's shared CommonStart before its gesture-specific update
 * delegate, passing the seconds counted since touching began. All recognizers share that timer and
 * are reset together when a gesture completes or touches stay gone for resetTime. Long press
 * forces pan into Failure, and swipe does the same to pinch.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using LobiCore;

public class TouchManager : MonoBehaviour
{
	CameraSequencer mCameraSequencer;
	Formation mDancers;
	UIManager mUIManager;
	
	/// <summary>
	/// This and the three accessors below find their object with FindObjectOfType on first use and
	/// cache it; a null result is searched for again on the next access.
	/// </summary>
	static TouchManager mInstance = null;
	public static TouchManager sharedInstance
	{
		get{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType<TouchManager>();
			}
			return mInstance;
		}
	}
	
	public CameraSequencer cameraSequencer
	{
		get
		{
			if (mCameraSequencer == null)
			{
				mCameraSequencer = FindObjectOfType<CameraSequencer>();
			}
			return mCameraSequencer;
		}
	}
	
	public Formation dancers
	{
		get
		{
			if (mDancers == null)
			{
				mDancers = FindObjectOfType<Formation>();
			}
			return mDancers;
		}
	}
	
	public UIManager uiManager
	{
		get
		{
			if (mUIManager == null)
			{
				mUIManager = FindObjectOfType<UIManager>();
			}
			return mUIManager;
		}
	}
	
	/// <summary>
	/// Seconds counted only on touched frames and passed to recognizers as t; it is zeroed when the
	/// reset countdown expires.
	/// </summary>
	float timer;
	/// <summary>
	/// Refilled on each touched frame, then counted down after release: with 0.1 and 0.04 s frames
	/// it goes 0.06, 0.02, then below zero, so the reset comes on the third touchless frame.
	/// </summary>
	float resetTimer;
	public float resetTime = 0.1f;
	
	float shakeIntervalTimer;
	public float shakeIntervalTime = 1.0f;
	public float shakeAccThreadshold = 0.5f;
	
	public TouchRecognizer recognizers;
	TouchRecognizerBase[] recognizerArray;
	
	bool isEnabled;
	bool lastEnabled;
	
	float lowPassKernelWidthInSeconds = 1.0f;
	float lowPassFilterFactor;
	float accelerometerUpdateInterval = 1.0f / 30.0f;
	Vector3 lowPassValue = Vector3.zero;
	Vector3 deviceAcc;
	Vector3 deviceDeltaAcc;
	
	void Awake()
	{
		isEnabled = false;
		lastEnabled = false;
		
		// About 0.033 here, a fixed weight per call that is not scaled by Time.deltaTime.
		lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;
		
		recognizers.tapSingleRecognizer.start += CommonStart;
		recognizers.longPressRecognizer.start += CommonStart;
		recognizers.panRecognizer.start += CommonStart;
		recognizers.swipeRecognizer.start += CommonStart;
		recognizers.pinchRecognizer.start += CommonStart;
		
		recognizers.tapSingleRecognizer.update += TapSingleUpdate;
		recognizers.longPressRecognizer.update += LongPressUpdate;
		recognizers.panRecognizer.update += PanUpdate;
		recognizers.swipeRecognizer.update += SwipeUpdate;
		recognizers.pinchRecognizer.update += PinchUpdate;
		
		recognizerArray = new TouchRecognizerBase[5];
		recognizerArray[0] = recognizers.tapSingleRecognizer;
		recognizerArray[1] = recognizers.longPressRecognizer;
		recognizerArray[2] = recognizers.panRecognizer;
		recognizerArray[3] = recognizers.swipeRecognizer;
		recognizerArray[4] = recognizers.pinchRecognizer;
		
		foreach (TouchRecognizerBase recognizer in recognizerArray)
		{
			recognizer.manager = this;
		}
	}
	
	void Start()
	{
		resetTimer = 0;
		timer = 0;
		shakeIntervalTimer = 0;
		
		ResetAllRecognizer(this);
		
		SendMessage("EnableRecognizer");
	}
	
	/// <summary>
	/// Returns at once if already enabled; otherwise isEnabled turns true after 0.3 s.
	/// </summary>
	IEnumerator EnableRecognizer()
	{
		if (isEnabled)
			yield break;
		
		yield return new WaitForSeconds(0.3f);
		
		isEnabled = true;
	}
	
	void DisableRecognizer()
	{
		isEnabled = false;
	}
	
	void Update()
	{
		// Runs only on the first disabled frame, so recognizers are reset once rather than on
		// every idle frame.
		if (!isEnabled && lastEnabled)
			ResetAllRecognizer(this);
		
		lastEnabled = isEnabled;
		
		if (!isEnabled)
		{
			return;
		}
		
		// A shake or its cooldown uses up the frame, so no recognizer runs and timer stays put.
		if (ShakeUpdate())
		{
			return;
		}
		
		// All starts run before any update, so a recognizer that enters Began is updated in the
		// same frame.
		foreach (TouchRecognizerBase recognizer in recognizerArray)
		{
			if (recognizer.start != null)
				recognizer.start(recognizer, timer);
		}
		
		foreach (TouchRecognizerBase recognizer in recognizerArray)
		{
			if (recognizer.update != null)
				recognizer.update(recognizer, timer);
		}
		
		if (Input.touchCount > 0)
		{
			timer += Time.deltaTime;
			
			resetTimer = resetTime;
		}
		else
		{
			// resetTimer is nonzero only after touches, so one release triggers one reset.
			if (resetTimer != 0)
			{
				resetTimer -= Time.deltaTime;
				if (resetTimer <= 0)
				{
					resetTimer = 0;
					timer = 0;
					
					ResetAllRecognizer(this);
				}
			}
		}
	}
	
	Vector3 LowPassFilter(Vector3 newSample)
	{
		// Exponential moving average kept in lowPassValue; each extra call per frame would speed
		// up the smoothing.
		lowPassValue = Vector3.Lerp(lowPassValue, newSample, lowPassFilterFactor);
		return lowPassValue;
	}
	
	bool ShakeUpdate()
	{
		deviceAcc = Input.acceleration;
		deviceDeltaAcc = deviceAcc - LowPassFilter(deviceAcc);
		
		// The shake frame sets the cooldown and later frames subtract deltaTime; on the frame it
		// reaches zero it is cleared, and a new shake can be detected in that same frame.
		if (shakeIntervalTimer > 0)
		{
			shakeIntervalTimer -= Time.deltaTime;
			if (shakeIntervalTimer > 0)
			{
				return true;
			}
			shakeIntervalTimer = 0;
		}
		
		// Only x is checked; a shake plays ShakeBegan, sends SetFormationShake to the dancers,
		// reports an event and starts the cooldown.
		if (Mathf.Abs(deviceDeltaAcc.x) >= shakeAccThreadshold)
		{
			SEManager.sharedInstance.SendMessage("Play", SEManager.SEID.ShakeBegan, SendMessageOptions.DontRequireReceiver);
			SendMessageUtility.SafeSendMessage(dancers, "SetFormationShake", null);
			Debug.Log("ShakeUpdate: " + Mathf.Abs(deviceDeltaAcc.x));
			GAManager.EventParam("Main", "Change Character", "Shake", 1);
			shakeIntervalTimer = shakeIntervalTime;
			return true;
		}
		
		return false;
	}
	
	public void BackToSequenceCamera()
	{
		// Sends mode "0"; pan and pinch send "1" when they start.
		SendMessageUtility.SafeSendMessage(cameraSequencer, "ToCameraSequencerMode", "0");
	}
	
	static void ResetAllRecognizer(TouchManager manager)
	{
		foreach (TouchRecognizerBase recognizer in manager.recognizerArray)
		{
			recognizer.OnReset();
		}
	}
	
	static string PointToString(Vector2 position)
	{
		// Position as a fraction of the screen: (540, 960) on a 1080 by 1920 screen gives
		// "0.5,0.5".
		float x = position.x / Screen.width;
		float y = position.y / Screen.height;
		return string.Format("{0},{1}", x, y);
	}
	
	static string VelocityToString(Vector2 velocity)
	{
		return string.Format("{0},{1}", velocity.x, velocity.y);
	}
	
	/// <summary>
	/// The squared comparison avoids a square root; with threshold 3, deltas (2, 2) and (3, 0) give
	/// 8 and 9, and neither is above 9.
	/// </summary>
	static bool IsMove(Vector2 velocity, float threshold = 3.0f)
	{
		return (velocity.sqrMagnitude > threshold * threshold);
	}
	
	static bool UICameraIsOverUI
	{
		get
		{
			// True only when the hit object's name is in buttonNames; other UI under the touch
			// counts as not over UI.
			if (UICamera.isOverUI)
			{
				string name = UICamera.lastHit.collider.gameObject.name;
				return buttonNames.Contains(name);
			}
			return false;
		}
	}
	
	static void CommonStart(TouchRecognizerBase self, float t)
	{
		if (self.state != TouchRecognizerState.Possible)
		{
			return;
		}
		
		if (Input.touchCount != self.numberOfFingers)
		{
			return;
		}
		
		// The recognizer starts when overUI and UICameraIsOverUI differ: with overUI false the
		// touch must be on a listed button, and with overUI true it must be off one.
		bool canStart = self.overUI ^ UICameraIsOverUI;
		// Decides only on a frame where some touch is in Began; other frames leave the recognizer
		// in Possible.
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Began)
			{
				self.state = canStart ? TouchRecognizerState.Began : TouchRecognizerState.Failure;
				break;
			}
		}
	}
	
	static void TapSingleUpdate(TouchRecognizerBase self, float t)
	{
		if (self.state != TouchRecognizerState.Began)
		{
			return;
		}
		
		// t counts from the first touched frame, so a tap held longer than receptionTime fails.
		if (t > self.receptionTime)
		{
			self.state = TouchRecognizerState.Failure;
			Debug.Log("TapSingleUpdate: time out, " + t + ", " + self.receptionTime);
			return;
		}
		
		if (Input.touchCount != self.numberOfFingers)
		{
			self.state = TouchRecognizerState.Failure;
			Debug.Log("TapSingleUpdate: no match number, " + Input.touchCount);
			return;
		}
		
		// Movement is tested before Ended, so moving more than 3 pixels on the final frame fails
		// the tap.
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Canceled)
			{
				self.state = TouchRecognizerState.Failure;
				Debug.Log("TapSingleUpdate: canceled");
				return;
			}
			
			if (IsMove(touch.deltaPosition))
			{
				self.state = TouchRecognizerState.Failure;
				Debug.Log("TapSingleUpdate: moved, " + touch.deltaPosition.magnitude);
				return;
			}
			
			// A touch is still reported on the frame it ends, so the count check above passes; the
			// tap then resets everything.
			if (touch.phase == TouchPhase.Ended)
			{
				string position = PointToString(touch.position);
				SendMessageUtility.SafeSendMessage(self.manager.dancers, "Tap", position);
				Debug.Log("TapSingleUpdate: " + position);
				ResetAllRecognizer(self.manager);
				break;
			}
		}
	}
	
	static void LongPressUpdate(TouchRecognizerBase self, float t)
	{
		LongPressRecognizer recognizer = self as LongPressRecognizer;
		
		if (self.state != TouchRecognizerState.Began)
		{
			return;
		}
		
		if (t < recognizer.delay)
		{
			return;
		}
		
		if (Input.touchCount != self.numberOfFingers)
		{
			self.state = TouchRecognizerState.Failure;
			Debug.Log("LongPressUpdate: no match number, " + Input.touchCount);
			return;
		}
		
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Canceled)
			{
				self.state = TouchRecognizerState.Failure;
				Debug.Log("LongPressUpdate: canceled");
				return;
			}
			
			string position = PointToString(touch.position);
			if (recognizer.isLongPress == false)
			{
				if (IsMove(touch.deltaPosition))
				{
					self.state = TouchRecognizerState.Failure;
					Debug.Log("LongPressUpdate: moved, " + touch.deltaPosition.magnitude);
					return;
				}
				
				// The dancers get "Start" joined directly to the position, as in "Start0.5,0.5",
				// and pan is failed so it cannot start during the press.
				if (t > recognizer.during)
				{
					recognizer.isLongPress = true;
					SendMessageUtility.SafeSendMessage(self.manager.dancers, "LongPress", "Start" + position);
					self.manager.recognizers.panRecognizer.state = TouchRecognizerState.Failure;
					Debug.Log("LongPressUpdate: Start");
					GAManager.EventParam("Main", "Screen Operation", "LongPress", 1);
				}
				
			}
			else
			{
				// After the press starts, movement is allowed; each frame sends the position until
				// the touch ends, which resets all recognizers.
				if (touch.phase == TouchPhase.Ended)
				{
					Debug.Log("LongPressUpdate: End");
					ResetAllRecognizer(self.manager);
					break;
				}
				
				SendMessageUtility.SafeSendMessage(self.manager.dancers, "LongPress", position);
				Debug.Log("LongPressUpdate: " + position);
			}
			break;
		}
	}
	
	static void PanUpdate(TouchRecognizerBase self, float t)
	{
		PanRecognizer recognizer = self as PanRecognizer;
		
		if (self.state != TouchRecognizerState.Began)
		{
			return;
		}
		
		if (t < recognizer.delay)
		{
			return;
		}
		
		if (Input.touchCount != self.numberOfFingers)
		{
			self.state = TouchRecognizerState.Failure;
			Debug.Log("PanUpdate: no match number, " + Input.touchCount);
			return;
		}
		
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Canceled)
			{
				self.state = TouchRecognizerState.Failure;
				Debug.Log("PanUpdate: canceled");
				return;
			}
			
			// Y is flipped and both axes are scaled by 100, so a delta of (2, -3) becomes
			// "200,300,1".
			Vector2 velocity = new Vector2(touch.deltaPosition.x, -touch.deltaPosition.y) * 100;
			string velocityText = VelocityToString(velocity) + ",1";
			if (recognizer.isPan == false)
			{
				// Pan starts when one frame's delta exceeds distance: it sets camera mode "1",
				// shows the back button, then sends Pan Start with the first velocity.
				if (IsMove(touch.deltaPosition, recognizer.distance))
				{
					recognizer.isPan = true;
					SendMessageUtility.SafeSendMessage(self.manager.cameraSequencer, "ToCameraSequencerMode", "1");
					SendMessageUtility.SafeSendMessage(self.manager.uiManager, "OnShowButtonBackToSequenceCamera", "1");
					SendMessageUtility.SafeSendMessage(self.manager.cameraSequencer, "Pan", "Start" + velocityText);
					Debug.Log("PanUpdate: Start");
					GAManager.EventParam("Main", "Screen Operation", "Pan", 1);
				}
			}
			else
			{
				if (touch.phase == TouchPhase.Ended)
				{
					Debug.Log("PanUpdate: End");
					ResetAllRecognizer(self.manager);
					break;
				}
				
				SendMessageUtility.SafeSendMessage(self.manager.cameraSequencer, "Pan", velocityText);
				Debug.Log("PanUpdate: " + velocityText);
			}
			break;
		}
	}
	public void ChangeNextDancer(){
		SendMessageUtility.SafeSendMessage(dancers, "SetFormationNextCharacter", null);
		GAManager.EventParam("Main", "Change Character", "SwipeRight", 1);
	}
	public void ChangePreviousDancer(){
		SendMessageUtility.SafeSendMessage(dancers, "SetFormationPreviousCharacter", null);
		GAManager.EventParam("Main", "Change Character", "SwipeLeft", 1);
	}
	public void PresentLobiPlay(){
		Debug.Log (UICamera.lastHit.collider.gameObject.name);
		// Acts only when the last UI hit was REC_PLAY_btn and UIManager.sharedInstance exists.
		if(UICamera.lastHit.collider.gameObject.name == "REC_PLAY_btn"
		 && UIManager.sharedInstance != null){
			UIManager.sharedInstance.swipe_RecPlayButton();
			GAManager.EventParam("Main", "Present LobiPlay", "SwipeUp", 1);
		}
	}
	
	
	static List<string> buttonNames = new List<string>()
	{
		"PLAY_VIDEO_btn",
		"PLAY_INFO_btn",
		"BT_MENU_btn",
		"PLAY_SHARE_btn",
		"PLAY_SELECT_btn",
		"PLAY_PLAY_btn",
		"PLAY_STOP_btn",
		"REC_PLAY_btn",
		"REC_STOP_btn",
	};
	
	static void SwipeUpdate(TouchRecognizerBase self, float t)
	{
		SwipeRecognizer recognizer = self as SwipeRecognizer;
		
		if (self.state != TouchRecognizerState.Began)
		{
			return;
		}
		
		if (t > self.receptionTime)
		{
			self.state = TouchRecognizerState.Failure;
			Debug.Log("SwipeUpdate: time out, " + t + ", " + self.receptionTime);
			return;
		}
		
		if (Input.touchCount != self.numberOfFingers)
		{
			self.state = TouchRecognizerState.Failure;
			Debug.Log("SwipeUpdate: no match number, " + Input.touchCount);
			return;
		}
		
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Canceled)
			{
				self.state = TouchRecognizerState.Failure;
				Debug.Log("SwipeUpdate: canceled");
				return;
			}
			
			// If the touch ends before a swipe began, no direction is sent.
			if (recognizer.isSwipe == false)
			{
				// The position after the first large delta, not the touch-down point, becomes the
				// start for measuring direction.
				if (IsMove(touch.deltaPosition, recognizer.distance))
				{
					recognizer.isSwipe = true;
					recognizer.startPosition = touch.position;
					Debug.Log("SwipeUpdate: Start");
				}
			}
			else
			{
				if (touch.phase == TouchPhase.Ended)
				{
					float deltaX = touch.position.x - recognizer.startPosition.x;
					float deltaY = touch.position.y - recognizer.startPosition.y;
					float x = Mathf.Abs(deltaX);
					float y = Mathf.Abs(deltaY);
					// The dominant axis must outweigh the other by 1/rate. With rate 0.2, (10,
					// 100) gives 0.1 and counts as Up, while (50, 100) gives 0.5 and fires nothing
					// but still resets. x < y ensures y > 0 before dividing, and equal axes match
					// neither branch.
					if ((x < y) && (x / y) < recognizer.rate)
					{
						if (deltaY < 0)
						{
							Debug.Log("SwipeUpdate: Down");
							EventDelegate.Execute(recognizer.onSwipeDown);
						}
						else
						{
							Debug.Log("SwipeUpdate: Up");
							EventDelegate.Execute(recognizer.onSwipeUp);
						}
					}
					else if ((x > y) && (y / x) < recognizer.rate)
					{
						if (deltaX < 0)
						{
							Debug.Log("SwipeUpdate: Left");
							EventDelegate.Execute(recognizer.onSwipeLeft);
						}
						else
						{
							Debug.Log("SwipeUpdate: Right");
							EventDelegate.Execute(recognizer.onSwipeRight);
						}
					}
					self.manager.recognizers.pinchRecognizer.state = TouchRecognizerState.Failure;
					Debug.Log("SwipeUpdate: End");
					ResetAllRecognizer(self.manager);
					break;
				}
			}
			break;
		}
	}
	
	static void PinchUpdate(TouchRecognizerBase self, float t)
	{
		PinchRecognizer recognizer = self as PinchRecognizer;
		
		if (self.state != TouchRecognizerState.Began)
		{
			return;
		}
		
		if (Input.touchCount != self.numberOfFingers || Input.touchCount < 2)
		{
			self.state = TouchRecognizerState.Failure;
			Debug.Log("PinchUpdate: no match number, " + Input.touchCount);
			return;
		}
		
		foreach (Touch touch in Input.touches)
		{
			if (touch.phase == TouchPhase.Canceled)
			{
				self.state = TouchRecognizerState.Failure;
				Debug.Log("PinchUpdate: canceled");
				return;
			}
			
			if (touch.phase == TouchPhase.Ended)
			{
				Debug.Log("PinchUpdate: End");
				ResetAllRecognizer(self.manager);
				return;
			}
		}
		
		if (recognizer.isPinch == false)
		{
			float distance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
			
			if (recognizer.lastDistance != 0)
			{
				// Relative change since the previous frame: 200 then 225 gives 0.125, above the
				// default 0.1, so the pinch starts with 225 as baseline; changes under 10% per
				// frame never start it.
				float rate = Mathf.Abs(1 - Mathf.Abs(distance / recognizer.lastDistance));
				if (rate > recognizer.threshold)
				{
					recognizer.distance = distance;
					recognizer.isPinch = true;
					
					SendMessageUtility.SafeSendMessage(self.manager.cameraSequencer, "ToCameraSequencerMode", "1");
					SendMessageUtility.SafeSendMessage(self.manager.uiManager, "OnShowButtonBackToSequenceCamera", "1");
					SendMessageUtility.SafeSendMessage(self.manager.cameraSequencer, "Pinch", "Start1.0");
					
					Debug.Log("PinchUpdate: Start");
					GAManager.EventParam("Main", "Screen Operation", "Pinch", 1);
				}
			}
			
			recognizer.lastDistance = distance;
		}
		else
		{
			float distance = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
			// Scale is relative to the start baseline, so 300 against 225 sends about 1.333.
			float scale = distance / recognizer.distance;
			SendMessageUtility.SafeSendMessage(self.manager.cameraSequencer, "Pinch", scale.ToString());
			Debug.Log("PinchUpdate: " + scale);
		}
	}
}
