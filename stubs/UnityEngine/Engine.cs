// Stand-in for the Unity engine (UnityEngine): the player loop that the host program drives. It keeps the
// scene's objects, calls the MonoBehaviour messages by name (found by reflection, private ones too), runs
// coroutines, Invoke timers, deferred Destroy and scene loads, and advances simulated time one fixed step
// (1/30 s) a frame, so runs are fast and repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static readonly List<GameObject> s_Roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static int s_CreatingAssets;
		static int s_DeferDepth;
		static readonly List<MonoBehaviour> s_DeferredAwake = new List<MonoBehaviour>();
		static readonly List<Routine> s_Routines = new List<Routine>();
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static string s_PendingScene;
		static AsyncOperation s_PendingSceneOp;
		static float s_FixedAccumulator;

		/// <summary>The host's scene list: builds the named scene's objects; false when it has no such scene.</summary>
		public static Func<string, bool> SceneBuilder;
		/// <summary>Systems of the stand-in that run once a frame after Update (animators, audio).</summary>
		internal static event Action PreLateUpdate;
		internal static event Action EndOfFrame;
		/// <summary>Exceptions thrown by the game's code during messages and coroutines.</summary>
		public static int ExceptionCount;
		public static string LoadedScene = "";
		public static int LoadedSceneIndex;
		static readonly List<string> s_SceneNames = new List<string>();

		// ---------------------------------------------------------------- host interface
		/// <summary>Builds the named scene now, destroying every root object not kept by DontDestroyOnLoad.</summary>
		public static bool LoadScene(string name)
		{
			foreach (var go in s_Roots.ToArray())
				if (!go.m_DontDestroyOnLoad && go) DestroyNow(go);
			LoadedScene = name;
			int index = s_SceneNames.IndexOf(name);
			if (index < 0) { s_SceneNames.Add(name); index = s_SceneNames.Count - 1; }
			LoadedSceneIndex = index;
			Time.s_TimeSinceLevelLoad = 0f;
			bool ok;
			BeginDefer();
			try { ok = SceneBuilder != null && SceneBuilder(name); }
			finally { EndDefer(); }
			if (!ok) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return ok;
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame()
		{
			Time.s_FrameCount++;
			Input.BeginFrame();
			s_FixedAccumulator += Time.deltaTime;
			while (s_FixedAccumulator >= Time.fixedDeltaTime)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				foreach (var mb in Live()) if (Runs(mb)) Call(mb, "FixedUpdate");
			}
			foreach (var mb in Live())
				if (!mb.m_Started && mb.isActiveAndEnabled)
				{
					mb.m_Started = true;
					var r = Call(mb, "Start");
					if (r is IEnumerator e) StartCoroutine(mb, e, null);
				}
			foreach (var mb in Live()) if (Runs(mb)) Call(mb, "Update");
			RunInvokes();
			StepRoutines(false);
			PreLateUpdate?.Invoke();
			foreach (var mb in Live()) if (Runs(mb)) Call(mb, "LateUpdate");
			Render();
			GUI.BeginFrame();
			foreach (var mb in Live()) if (Runs(mb)) Call(mb, "OnGUI");
			GUI.EndFrame();
			EndOfFrame?.Invoke();
			StepRoutines(true);
			// Destroy calls are carried out here, after rendering, OnGUI and end-of-frame
			// coroutines. Unity carries them out after the current Update loop, always before
			// rendering.
			ProcessDestroys();
			Input.EndFrame();
			if (s_PendingScene != null)
			{
				string scene = s_PendingScene; var op = s_PendingSceneOp;
				s_PendingScene = null; s_PendingSceneOp = null;
				LoadScene(scene);
				ProcessDestroys();
				if (op != null) op.isDone = true;
			}
			Time.Advance();
		}

		/// <summary>The app going to the background (true) or coming back: OnApplicationPause to every active object.</summary>
		public static void ApplicationPause(bool paused)
		{
			foreach (var mb in Live()) if (!mb.m_Destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnApplicationPause", paused);
		}

		/// <summary>Each enabled camera renders, by depth (nothing is drawn): the scripts on its object get OnPreRender, then OnPostRender.</summary>
		static void Render()
		{
			foreach (var camera in Object.FindObjectsOfType<Camera>().Where(c => c.isActiveAndEnabled).OrderBy(c => c.depth))
				foreach (var message in new[] { "OnPreRender", "OnPostRender" })
					foreach (var mb in camera.GetComponents<MonoBehaviour>()) if (Runs(mb)) Call(mb, message);
		}

		/// <summary>Runs frames for the given simulated seconds.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.deltaTime));
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Destroys every object (kept ones too) and resets time, the screen, input and pending work, for a fresh start.</summary>
		public static void Reset()
		{
			foreach (var go in s_Roots.ToArray()) if (go) DestroyNow(go);
			s_Roots.Clear(); s_Behaviours.Clear(); s_Routines.Clear(); s_PendingDestroy.Clear(); s_Invokes.Clear();
			s_DeferredAwake.Clear(); s_DeferDepth = 0;
			s_PendingScene = null; s_PendingSceneOp = null; LoadedScene = ""; s_SceneNames.Clear();
			ExceptionCount = 0; s_FixedAccumulator = 0f;
			Time.ResetClock(); Screen.ResetSize(); Input.Clear(); GUI.Clear(); Resources.ClearCache(); PlayerPrefs.Reload();
		}

		internal static AsyncOperation RequestSceneLoad(string name, bool async)
		{
			s_PendingScene = name;
			s_PendingSceneOp = async ? new AsyncOperation() : null;
			return s_PendingSceneOp ?? new AsyncOperation();
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			foreach (var root in s_Roots.ToArray())
				foreach (var g in root.SelfAndDescendants(true)) yield return g;
		}

		static List<MonoBehaviour> Live() { return s_Behaviours.ToList(); }
		static bool Runs(MonoBehaviour mb) { return mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled; }

		// ---------------------------------------------------------------- objects and components
		internal static void RegisterGameObject(GameObject go) { if (!go.m_IsAsset) s_Roots.Add(go); }

		internal static void BeginDefer() { s_DeferDepth++; }
		internal static void EndDefer()
		{
			if (--s_DeferDepth > 0) return;
			while (s_DeferredAwake.Count > 0)
			{
				var list = s_DeferredAwake.ToList();
				s_DeferredAwake.Clear();
				foreach (var mb in list)
					if (!mb.m_Destroyed && !mb.m_Awoken && mb.gameObject.activeInHierarchy) AwakeAndEnable(mb);
			}
		}

		internal static Component AttachComponent(GameObject go, Type type, bool isTransform)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: " + type.Name + " is not a component type");
				return null;
			}
			if (!isTransform)
			{
				if (type == typeof(Transform)) return go.transform;
				foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
					foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
						if (t != null && go.GetComponent(t) == null) AttachComponent(go, t, false);
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Serializer.FillDefaults(c);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour mb && !go.m_IsAsset)
			{
				s_Behaviours.Add(mb);
				if (go.activeInHierarchy)
				{
					if (s_DeferDepth > 0) s_DeferredAwake.Add(mb);
					else AwakeAndEnable(mb);
				}
			}
			return c;
		}

		static void AwakeAndEnable(MonoBehaviour mb)
		{
			mb.m_Awoken = true;
			Call(mb, "Awake");
			if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void OnHierarchyActiveChanged(GameObject go, bool nowActive)
		{
			if (go.m_IsAsset) return;
			foreach (var g in go.SelfAndDescendants(true).ToList())
			{
				if (g.activeInHierarchy != nowActive) continue;
				foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.m_Destroyed) continue;
					if (nowActive)
					{
						if (!mb.m_Awoken)
						{
							if (s_DeferDepth > 0) s_DeferredAwake.Add(mb);
							else AwakeAndEnable(mb);
						}
						else if (mb.m_Enabled) Call(mb, "OnEnable");
					}
					else
					{
						if (mb.m_Awoken && mb.m_Enabled) Call(mb, "OnDisable");
						StopAllCoroutines(mb);
					}
				}
			}
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.m_Awoken && !mb.gameObject.m_IsAsset && mb.gameObject.activeInHierarchy)
				Call(mb, mb.m_Enabled ? "OnEnable" : "OnDisable");
			else if (b is Animator a && a.m_Enabled) a.Reenter();
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, delay <= 0f ? -1f : Time.time + delay));
		}

		static void ProcessDestroys()
		{
			var due = s_PendingDestroy.Where(p => p.Value < 0f || p.Value <= Time.time).ToList();
			foreach (var p in due) s_PendingDestroy.Remove(p);
			foreach (var p in due) if (p.Key) DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				var all = go.SelfAndDescendants(true).ToList();
				foreach (var g in all)
					foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToList())
						if (mb.m_Awoken && mb.m_Enabled && g.activeInHierarchy && !mb.m_Destroyed) Call(mb, "OnDisable");
				foreach (var g in all)
					foreach (var mb in g.m_Components.OfType<MonoBehaviour>().ToList())
						if (mb.m_Awoken && !mb.m_Destroyed) Call(mb, "OnDestroy");
				var t = go.transform;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
				t.m_Parent = null;
				s_Roots.Remove(go);
				for (int i = all.Count - 1; i >= 0; i--)
				{
					foreach (var c in all[i].m_Components) KillComponent(c);
					all[i].m_Destroyed = true;
				}
			}
			else if (obj is Component comp)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				if (comp is MonoBehaviour mb && mb.m_Awoken)
				{
					if (mb.m_Enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				KillComponent(comp);
				comp.gameObject.m_Components.Remove(comp);
			}
			else
			{
				obj.m_Destroyed = true;
				obj.OnDestroyedByEngine();
			}
		}

		static void KillComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				s_Behaviours.Remove(mb);
				StopAllCoroutines(mb);
				CancelInvoke(mb, null);
			}
			c.m_Destroyed = true;
			c.OnDestroyedByEngine();
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			foreach (var g in SceneObjects())
			{
				if (g.m_Destroyed || (!includeInactive && !g.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				else foreach (var c in g.m_Components.ToArray()) if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static GameObject FindGameObject(string name)
		{
			if (name.Contains("/"))
			{
				// a path: from a root object with a leading '/', else from an object anywhere
				bool fromRoot = name.StartsWith("/");
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				foreach (var g in fromRoot ? s_Roots.ToList() : SceneObjects().ToList())
				{
					if (g.name != first || !g.activeInHierarchy) continue;
					var t = slash < 0 ? g.transform : g.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (var g in SceneObjects()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		// ---------------------------------------------------------------- messages
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] MethodsNamed(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				var list = new List<MethodInfo>();
				for (var t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
							&& !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition() || SameSignature(o, m)))
							list.Add(m);
				byName[name] = found = list.ToArray();
			}
			return found;
		}
		static bool SameSignature(MethodInfo a, MethodInfo b)
		{
			var pa = a.GetParameters(); var pb = b.GetParameters();
			return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
		}

		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			var ms = MethodsNamed(type, name);
			if (ms.Length == 0) return null;
			if (value != null)
				foreach (var m in ms) { var ps = m.GetParameters(); if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value)) return m; }
			foreach (var m in ms) if (m.GetParameters().Length == 0) return m;
			if (value == null)
				foreach (var m in ms) { var ps = m.GetParameters(); if (ps.Length == 1) return m; }
			return ms[0];
		}

		/// <summary>Calls a message with no argument if the object has it; returns its result.</summary>
		internal static object Call(Object target, string name)
		{
			var ms = MethodsNamed(target.GetType(), name);
			foreach (var m in ms)
				if (m.GetParameters().Length == 0) return InvokeSafe(target, m, null);
			return null;
		}
		internal static object Call(Object target, string name, object arg)
		{
			var m = FindMethod(target.GetType(), name, arg);
			if (m == null) return null;
			return InvokeSafe(target, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
		}

		/// <summary>A new ScriptableObject gets Awake and OnEnable, as Unity gives a loaded or created asset.</summary>
		internal static void AwakeAsset(ScriptableObject asset) { Call(asset, "Awake"); Call(asset, "OnEnable"); }

		static object InvokeSafe(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ReportException(e.InnerException ?? e); return null; }
		}

		internal static void ReportException(Exception e)
		{
			ExceptionCount++;
			Debug.LogException(e);
		}

		/// <summary>SendMessage's delivery to one GameObject's MonoBehaviours; true when some component has the method.</summary>
		internal static bool Deliver(GameObject go, string name, object value)
		{
			bool found = false;
			foreach (var c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
				var m = FindMethod(mb.GetType(), name, value);
				if (m == null) continue;
				found = true;
				var ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					if (value is int n && ps[0].ParameterType.IsEnum) value = Enum.ToObject(ps[0].ParameterType, n);
					if (value != null && !ps[0].ParameterType.IsInstanceOfType(value))
					{
						Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the argument is a " + value.GetType().Name + ", not a " + ps[0].ParameterType.Name);
						continue;
					}
					args = new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
				}
				var result = InvokeSafe(mb, m, args);
				if (result is IEnumerator e) StartCoroutine(mb, e, null);
			}
			return found;
		}

		// ---------------------------------------------------------------- coroutines
		class Routine
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public IEnumerator root;
			public string name;
			public Coroutine handle;
			public object waitOn;
			public float until;
			public bool endOfFrame;
			public int frame;
			public bool finished;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy || owner.m_Destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var r = new Routine { owner = owner, root = routine, name = name, handle = new Coroutine() };
			r.stack.Push(routine);
			s_Routines.Add(r);
			Advance(r);
			return r.handle;
		}

		static void Advance(Routine r)
		{
			r.waitOn = null; r.endOfFrame = false; r.until = 0f;
			while (true)
			{
				if (r.finished) return;
				var top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { ReportException(e); Finish(r); return; }
				if (r.finished) return;
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0) { Finish(r); return; }
					continue;
				}
				object cur = top.Current;
				r.frame = Time.frameCount;
				if (cur is WaitForSeconds ws) { r.until = Time.time + ws.m_Seconds; r.waitOn = ws; return; }
				if (cur is WaitForEndOfFrame) { r.endOfFrame = true; return; }
				if (cur is Coroutine c) { if (c.m_Done) continue; r.waitOn = c; return; }
				// a request or load waits at least until the next frame, even when it is done already
				if (cur is AsyncOperation op) { r.waitOn = op; return; }
				if (cur is CustomYieldInstruction cy) { r.waitOn = cy; return; }
				if (cur is IEnumerator nested) { r.stack.Push(nested); continue; }
				return; // null, numbers and anything else: wait one frame
			}
		}

		static void Finish(Routine r)
		{
			r.finished = true;
			r.handle.m_Done = true;
			s_Routines.Remove(r);
		}

		static bool Ready(Routine r, bool endOfFramePass)
		{
			if (endOfFramePass) return r.endOfFrame;
			if (r.endOfFrame || r.frame >= Time.frameCount) return false;
			switch (r.waitOn)
			{
				case null: return true;
				case WaitForSeconds _: return Time.time >= r.until - 1E-5f;
				case Coroutine c: return c.m_Done;
				case AsyncOperation op: return op.isDone;
				case CustomYieldInstruction cy: return !cy.keepWaiting;
				default: return true;
			}
		}

		static void StepRoutines(bool endOfFramePass)
		{
			foreach (var r in s_Routines.ToList())
			{
				if (r.finished) continue;
				if (r.owner.m_Destroyed || !r.owner.gameObject.activeInHierarchy) { Finish(r); continue; }
				if (Ready(r, endOfFramePass)) Advance(r);
			}
		}

		static void StopRoutines(MonoBehaviour owner, Func<Routine, bool> match)
		{
			foreach (var r in s_Routines.Where(r => r.owner == owner && match(r)).ToList()) Finish(r);
		}
		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine) { StopRoutines(owner, r => r.root == routine); }
		internal static void StopCoroutine(MonoBehaviour owner, Coroutine c) { StopRoutines(owner, r => r.handle == c); }
		internal static void StopCoroutine(MonoBehaviour owner, string name) { StopRoutines(owner, r => r.name == name); }
		internal static void StopAllCoroutines(MonoBehaviour owner) { StopRoutines(owner, r => true); }

		// ---------------------------------------------------------------- Invoke
		class InvokeEntry { public MonoBehaviour owner; public string name; public float at; public float repeat; }

		internal static void Invoke(MonoBehaviour owner, string name, float delay, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { owner = owner, name = name, at = Time.time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			s_Invokes.RemoveAll(e => e.owner == owner && (name == null || e.name == name));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string name) { return s_Invokes.Any(e => e.owner == owner && e.name == name); }
		static void RunInvokes()
		{
			foreach (var e in s_Invokes.ToList())
			{
				if (e.at > Time.time + 1E-5f || !s_Invokes.Contains(e)) continue;
				if (e.repeat > 0f) e.at += e.repeat; else s_Invokes.Remove(e);
				if (e.owner && e.owner.isActiveAndEnabled) Call(e.owner, e.name);
			}
		}
	}
}
