// The start: the host's part of the game. It builds the scenes that the game's code loads (Scenes.cs),
// loads the title scene (or the scene named as the argument), then reads commands on standard input and
// runs frames of the engine stand-in.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public const string TitleScene = "00Title";

		public static int Main(string[] args)
		{
			// The invariant culture keeps decimal points in the text this program writes, such as
			// Describe's position, which is formatted without naming a culture.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			// SceneBuilder is set before the first LoadScene, so the scene named here and every
			// scene the game's code loads later are built by Scenes.Build, and each one is logged
			// with "[scene]".
			Engine.SceneBuilder = name =>
			{
				Console.Out.WriteLine("[scene] " + name);
				return Scenes.Build(name);
			};
			string scene = args.Length > 0 ? args[0] : TitleScene;
			// The exit code is 2 when the first scene cannot be loaded, and no command is read in
			// that case.
			if (!Engine.LoadScene(scene)) return 2;
			var commands = new Commands(Console.Out);
			string line;
			// The loop ends at the end of input, on "quit", or once a frame has set
			// Application.Quitting.
			while ((line = Console.In.ReadLine()) != null)
			{
				if (!commands.Run(line)) break;
				if (Application.Quitting) break;
			}
			// This runs after each of those loop exits, but not after a failed first load.
			GAManager.sharedInstance.EndGA();
			Console.Out.Flush();
			return 0;
		}
	}

	/// <summary>The commands of the start, each turned into input and frames.</summary>
	public class Commands
	{
		readonly TextWriter output;
		public Commands(TextWriter output) { this.output = output; }

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
		/// <summary>
		/// Turns seconds into a frame count at the unscaled frame time, and the count is never
		/// below 1. For example, 0.5 s at 1/60 s per frame gives 30 frames, and 0.001 s rounds to 0
		/// and becomes 1.
		/// </summary>
		static int Frames(float seconds) { return Mathf.Max(1, Mathf.RoundToInt(seconds / Time.unscaledDeltaTime)); }

		/// <summary>Runs one command line; false for quit.</summary>
		public bool Run(string line)
		{
			// Runs of spaces and tabs count as one separator, so blank lines and lines starting
			// with # do nothing.
			var p = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0 || p[0].StartsWith("#")) return true;
			try
			{
				// A missing argument throws IndexOutOfRangeException, a bad number throws
				// FormatException, and an unknown key name throws ArgumentException. The catch
				// below turns each of these into "bad command", and the loop goes on.
				switch (p[0])
				{
					case "wait": Engine.Run(F(p[1])); break;
					// With 0 frames a tap is only down and up, which is two engine frames.
					case "tap": Touches(new Vector2(F(p[1]), F(p[2])), null, 0); break;
					case "hold": Touches(new Vector2(F(p[1]), F(p[2])), null, Frames(F(p[3]))); break;
					case "drag": Touches(new Vector2(F(p[1]), F(p[2])), new Vector2(F(p[3]), F(p[4])), Frames(F(p[5]))); break;
					case "pinch": Pinch(new Vector2(F(p[1]), F(p[2])), F(p[3]), F(p[4]), Frames(F(p[5]))); break;
					case "shake": Shake(); break;
					case "key":
						Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true));
						Engine.Frame(); Engine.Frame();
						break;
					// Click and show take the rest of the trimmed line after their word, so a name
					// may contain spaces. Substring(5) and Substring(4) are the lengths of "click"
					// and "show".
					case "click": Click(line.Trim().Substring(5).Trim()); break;
					case "show": Show(line.Trim().Substring(4).Trim()); break;
					case "pause": Engine.ApplicationPause(true); Engine.Frame(); break;
					case "resume": Engine.ApplicationPause(false); Engine.Frame(); break;
					case "quit": return false;
					default: output.WriteLine("unknown command: " + p[0]); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
			{
				output.WriteLine("bad command: " + line.Trim());
			}
			return true;
		}

		/// <summary>One finger: down at from, moved to to (if any) over the frames, then up.</summary>
		static void Touches(Vector2 from, Vector2? to, int frames)
		{
			// A hold passes no target, so end equals from and every middle frame is Stationary.
			// For a drag from (0,0) to (100,0) over 4 frames, the positions are 25, 50, 75 and
			// 100, each with a delta of 25. That is six frames in all, counting Began and Ended.
			Vector2 end = to ?? from;
			Vector2 last = from;
			Input.SetTouches(new Touch { fingerId = 0, position = from, phase = TouchPhase.Began, tapCount = 1 });
			Engine.Frame();
			for (int i = 1; i <= frames; i++)
			{
				Vector2 pos = Vector2.Lerp(from, end, (float)i / frames);
				var phase = (pos - last).sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
				Input.SetTouches(new Touch { fingerId = 0, position = pos, deltaPosition = pos - last, deltaTime = Time.unscaledDeltaTime, phase = phase, tapCount = 1 });
				Engine.Frame();
				last = pos;
			}
			Input.SetTouches(new Touch { fingerId = 0, position = end, phase = TouchPhase.Ended, tapCount = 1 });
			Engine.Frame();
			// Clears the fingers, so later frames see no touch.
			Input.SetTouches();
		}

		/// <summary>Two fingers about the centre, their distance going from d1 to d2.</summary>
		static void Pinch(Vector2 centre, float d1, float d2, int frames)
		{
			// Places two fingers d apart on a horizontal line, each moving by half the change in
			// distance. Going from 100 to 120, the offsets go from ±50 to ±60, and the deltas are
			// -10 and +10.
			Touch[] At(float d, TouchPhase phase, float prev)
			{
				var off = new Vector2(d / 2f, 0f);
				var delta = new Vector2((d - prev) / 2f, 0f);
				return new[]
				{
					new Touch { fingerId = 0, position = centre - off, deltaPosition = -delta, phase = phase },
					new Touch { fingerId = 1, position = centre + off, deltaPosition = delta, phase = phase }
				};
			}
			// Began and Ended pass the same distance as prev, so their delta is zero.
			Input.SetTouches(At(d1, TouchPhase.Began, d1));
			Engine.Frame();
			float last = d1;
			for (int i = 1; i <= frames; i++)
			{
				float d = Mathf.Lerp(d1, d2, (float)i / frames);
				Input.SetTouches(At(d, TouchPhase.Moved, last));
				Engine.Frame();
				last = d;
			}
			Input.SetTouches(At(d2, TouchPhase.Ended, d2));
			Engine.Frame();
			Input.SetTouches();
		}

		/// <summary>The device shaken left and right: a few strong sideways readings, then rest.</summary>
		static void Shake()
		{
			Input.QueueAcceleration(new Vector3(2.5f, 0f, -1f), new Vector3(-2.5f, 0f, -1f), new Vector3(2.5f, 0f, -1f), new Vector3(-2.5f, 0f, -1f), new Vector3(0f, 0f, -1f));
			// Runs five frames, one for each queued reading.
			for (int i = 0; i < 5; i++) Engine.Frame();
		}

		void Click(string name)
		{
			// Only active scene objects are tried first. GUI.Click is the fallback, for a name
			// that no such object has.
			var go = Find(name, false);
			if (go != null)
			{
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				Engine.Frame();
				return;
			}
			GUI.Click(name);
			Engine.Frame();
			if (!GUI.LastClickHandled) output.WriteLine("click: nothing named " + name);
		}

		/// <summary>A scene object by name or path; only active ones unless includeInactive.</summary>
		public static GameObject Find(string name, bool includeInactive)
		{
			// When several objects match, the first one in SceneObjects order wins.
			return Engine.SceneObjects().FirstOrDefault(g => (includeInactive || g.activeInHierarchy) && Named(g, name));
		}
		/// <summary>Whether the object has the name, or a path ending in it.</summary>
		static bool Named(GameObject g, string name) { return g.name == name || (name.Contains("/") && PathOf(g).EndsWith("/" + name)); }
		/// <summary>
		/// Builds the full path from the root, such as "/UI/Panel/Button". The leading "/" that
		/// Named adds means "Panel/Button" matches that path, but "XPanel/Button" does not.
		/// </summary>
		static string PathOf(GameObject g)
		{
			string path = "/" + g.name;
			for (var t = g.transform.parent; t != null; t = t.parent) path = "/" + t.name + path;
			return path;
		}

		void Show(string name)
		{
			// Unlike Click, this lists every match, inactive ones too. GUI.LastTexts are printed
			// whatever the name is.
			var all = Engine.SceneObjects().Where(g => Named(g, name)).ToList();
			if (all.Count == 0) output.WriteLine("show " + name + ": none");
			foreach (var go in all) output.WriteLine("show " + name + ": " + Describe(go));
			foreach (var text in GUI.LastTexts) output.WriteLine("show GUI: " + text);
		}

		/// <summary>What the screen shows of an object: active, position, and what its widgets hold.</summary>
		public static string Describe(GameObject go)
		{
			// Active state and position are always given, followed by one entry for each widget
			// component that is present. An object with both a UIRect and a Fade gets two alpha
			// entries.
			var parts = new System.Collections.Generic.List<string>
			{
				"active=" + go.activeInHierarchy.ToString().ToLowerInvariant(),
				"position=" + go.transform.position.ToString("F2")
			};
			var label = go.GetComponent<UILabel>();
			if (label != null) parts.Add("text=\"" + label.text + "\"");
			var sprite = go.GetComponent<UISprite>();
			if (sprite != null) parts.Add("sprite=\"" + sprite.spriteName + "\"");
			var texture = go.GetComponent<UITexture>();
			if (texture != null) parts.Add("texture=" + (texture.mainTexture != null ? "\"" + texture.mainTexture.name + "\"" : "none"));
			var rect = go.GetComponent<UIRect>();
			if (rect != null) parts.Add("alpha=" + rect.finalAlpha.ToString("F2", CultureInfo.InvariantCulture));
			var button = go.GetComponent<UIButton>();
			if (button != null) parts.Add("enabled=" + button.isEnabled.ToString().ToLowerInvariant());
			var fade = go.GetComponent<Fade>();
			if (fade != null) parts.Add("alpha=" + fade.alpha.ToString("F2", CultureInfo.InvariantCulture));
			return string.Join(" ", parts);
		}
	}
}
