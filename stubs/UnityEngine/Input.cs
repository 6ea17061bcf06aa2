// Stand-in for the Unity engine (UnityEngine): Input, fed frame by frame by the host's commands (touches,
// keys, the accelerometer). Touches also drive mouse button 0, as on a device.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum TouchType { Direct, Indirect, Stylus }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
		public TouchType type { get; set; }
	}

	public struct AccelerationEvent
	{
		public Vector3 acceleration { get; set; }
		public float deltaTime { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		public Quaternion attitude { get; set; } = Quaternion.identity;
		/// <summary>
		/// Returns the raw accelerometer reading fed by the host; Unity's gyro.gravity gives only
		/// the gravity part, with the user's own movement taken out.
		/// </summary>
		public Vector3 gravity { get { return Input.acceleration; } }
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];
		static Touch[] s_NextTouches;
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_NextPress = new HashSet<KeyCode>();
		static Vector3 s_Acceleration = new Vector3(0f, 0f, -1f);
		static readonly List<Vector3> s_NextAcceleration = new List<Vector3>();
		static AccelerationEvent[] s_AccEvents = new AccelerationEvent[0];
		static bool s_Mouse, s_MouseDown, s_MouseUp;
		static Vector3 s_MousePosition;

		public static bool simulateMouseWithTouches { get; set; } = true;
		public static Gyroscope gyro { get; } = new Gyroscope();

		// ------------------------------------------------------------ what the host feeds
		/// <summary>The touches of the next frame (the host's tap, hold, drag and pinch commands).</summary>
		public static void SetTouches(params Touch[] touches) { s_NextTouches = touches; }
		/// <summary>A key pressed in the next frame and released in the one after.</summary>
		public static void PressKey(KeyCode key) { s_NextPress.Add(key); }
		/// <summary>One accelerometer reading a frame, from the next frame on.</summary>
		public static void QueueAcceleration(params Vector3[] readings) { s_NextAcceleration.AddRange(readings); }

		internal static void BeginFrame()
		{
			s_Touches = s_NextTouches ?? s_Touches.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				.Select(t => { t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero; return t; }).ToArray();
			s_NextTouches = null;
			foreach (var k in s_Held.ToList()) if (!s_NextPress.Contains(k)) { s_Held.Remove(k); s_Up.Add(k); }
			foreach (var k in s_NextPress) { if (!s_Held.Contains(k)) s_Down.Add(k); s_Held.Add(k); }
			s_NextPress.Clear();
			if (s_NextAcceleration.Count > 0)
			{
				s_Acceleration = s_NextAcceleration[0];
				s_NextAcceleration.RemoveAt(0);
				s_AccEvents = new[] { new AccelerationEvent { acceleration = s_Acceleration, deltaTime = Time.unscaledDeltaTime } };
			}
			else s_AccEvents = new AccelerationEvent[0];
			bool wasMouse = s_Mouse;
			var primary = s_Touches.Where(t => t.fingerId == 0).ToArray();
			if (simulateMouseWithTouches && primary.Length > 0)
			{
				var t = primary[0];
				s_MousePosition = t.position;
				s_Mouse = t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
				s_MouseDown = t.phase == TouchPhase.Began;
				s_MouseUp = !s_Mouse && wasMouse;
			}
			else { s_Mouse = false; s_MouseDown = false; s_MouseUp = wasMouse; }
		}
		internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); }
		internal static void Clear()
		{
			s_Touches = new Touch[0]; s_NextTouches = null; s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_NextPress.Clear();
			s_NextAcceleration.Clear(); s_Acceleration = new Vector3(0f, 0f, -1f); s_AccEvents = new AccelerationEvent[0];
			s_Mouse = s_MouseDown = s_MouseUp = false;
		}

		// ------------------------------------------------------------ what the game reads
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static Vector3 acceleration { get { return s_Acceleration; } }
		public static int accelerationEventCount { get { return s_AccEvents.Length; } }
		/// <summary>
		/// Only button 0 can be down here, and only as driven by touches, so buttons 1 and 2 always
		/// read false; Unity also reports a real mouse's other buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyByName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyByName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyByName(name)); }
		static KeyCode KeyByName(string name)
		{
			KeyCode k;
			if (name == "space") return KeyCode.Space;
			if (name.EndsWith(" arrow")) name = char.ToUpper(name[0]) + name.Substring(1, name.Length - 7) + "Arrow";
			// An unknown key name gives KeyCode.None here, so the lookups return false; Unity
			// throws an ArgumentException for a key name it does not know.
			return System.Enum.TryParse(name, true, out k) ? k : KeyCode.None;
		}
	}
}
