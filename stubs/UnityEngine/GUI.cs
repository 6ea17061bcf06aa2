// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI. Nothing is drawn; a button returns
// true in the frame after the host's "click" command names its caption (each button that shows it), or when
// a finger taps within its rect, and labels are kept so that the host can show what the screen would say.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's immediate-mode GUI without drawing anything: BeginFrame takes the host's
	/// pending click, Press reports a button pressed when its caption matches that click or when a
	/// first-finger touch that began inside its rect ends inside it, and EndFrame publishes whether
	/// the click was handled and which texts were shown.
	/// </summary>
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyleState { public Color textColor = Color.black; public Texture2D background; }
	public class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; fontStyle = other.fontStyle; } }
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		/// <summary>
		/// Any style name gives a default style here, whereas Unity looks the name up in the
		/// current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}
	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
	}
	public sealed class GUILayoutOption { internal GUILayoutOption() { } }

	public static class GUI
	{
		static string s_PendingClick, s_ActiveClick;
		static bool s_Clicked;
		static Rect? s_Hot;
		static readonly List<string> s_Texts = new List<string>(), s_LastTexts = new List<string>();
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>The host's "click": the GUI button with this caption is pressed in the next frame.</summary>
		public static void Click(string caption) { s_PendingClick = caption; }
		/// <summary>Whether the last frame's GUI pressed the button that the host clicked.</summary>
		public static bool LastClickHandled { get; private set; }
		/// <summary>The texts that the last frame's GUI showed (buttons and labels).</summary>
		public static IList<string> LastTexts { get { return s_LastTexts.AsReadOnly(); } }
		internal static void BeginFrame()
		{
			s_ActiveClick = s_PendingClick; s_PendingClick = null; s_Clicked = false; s_Texts.Clear();
			if (Input.touches.Any(t => t.fingerId == 0 && t.phase == TouchPhase.Began)) s_Hot = null;
		}
		internal static void EndFrame()
		{
			if (s_ActiveClick != null) LastClickHandled = s_Clicked;
			s_ActiveClick = null;
			s_LastTexts.Clear(); s_LastTexts.AddRange(s_Texts);
		}
		internal static void Clear() { s_PendingClick = s_ActiveClick = null; s_Hot = null; s_Texts.Clear(); s_LastTexts.Clear(); LastClickHandled = false; }
		internal static bool Press(string caption, Rect? position = null)
		{
			s_Texts.Add(caption);
			if (!enabled) return false;
			if (s_ActiveClick != null && s_ActiveClick == caption) { s_Clicked = true; return true; }
			return position.HasValue && Tapped(position.Value);
		}
		/// <summary>The first finger as IMGUI's mouse (GUI space has y from the top): down within the rect makes the button hot, up within the hot button presses it.</summary>
		static bool Tapped(Rect position)
		{
			foreach (var t in Input.touches)
			{
				if (t.fingerId != 0) continue;
				bool inside = position.Contains(new Vector2(t.position.x, Screen.height - t.position.y));
				if (t.phase == TouchPhase.Began && inside) s_Hot = position;
				else if (t.phase == TouchPhase.Ended && s_Hot == position) return inside;
			}
			return false;
		}
		internal static void Show(string text) { s_Texts.Add(text); }

		public static bool Button(Rect position, string text) { return Press(text, position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Press(text, position); }
		public static bool Button(Rect position, GUIContent content) { return Press(content.text, position); }
		public static bool Button(Rect position, Texture image) { return Press(image != null ? image.name : "", position); }
		public static void Label(Rect position, string text) { Show(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Show(text); }
		public static void Label(Rect position, GUIContent content) { Show(content.text); }
		public static void Box(Rect position, string text) { Show(text); }
		public static void Box(Rect position, string text, GUIStyle style) { Show(text); }
		public static void DrawTexture(Rect position, Texture image) { }
		/// <summary>
		/// Returns the text unchanged, so no typing ever reaches it, unlike Unity's editable field.
		/// </summary>
		public static string TextField(Rect position, string text) { Show(text); return text; }
		/// <summary>
		/// The rect is ignored, so unlike Unity a tap never flips this toggle; only a host click of
		/// its caption does.
		/// </summary>
		public static bool Toggle(Rect position, bool value, string text) { return Press(text) ? !value : value; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view) { return scroll; }
		public static void EndScrollView() { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Press(text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Press(text); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Press(content.text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Show(text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Show(text); }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.Show(text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Press(text) ? !value : value; }
		public static string TextField(string text, params GUILayoutOption[] options) { GUI.Show(text); return text; }
		public static void Space(float pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scroll, params GUILayoutOption[] options) { return scroll; }
		public static void EndScrollView() { }
	}
}
