// Stand-in for the Unity engine (UnityEngine): Animator with a plain state machine (states with tags,
// lengths and animation events, parameters, entry, trigger and exit-time transitions, cross-fades; enabled
// again, it starts anew at its entry), humanoid bones found as child objects named after HumanBodyBones,
// IK goals kept when set in OnAnimatorIK (as Unity, it ignores them set elsewhere), and OnAnimatorIK sent
// each frame.
// No pose is computed: the blank placeholder rigs have nothing to move.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HumanBodyBones
	{
		Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head,
		LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand,
		LeftToes, RightToes, LeftEye, RightEye, Jaw, UpperChest = 54, LastBone = 55
	}
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
	public enum AvatarTarget { Root, Body, LeftFoot, RightFoot, LeftHand, RightHand }
	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely, BasedOnRenderers = 1 }
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public struct MatchTargetWeightMask
	{
		public Vector3 positionXYZWeight { get; set; }
		public float rotationWeight { get; set; }
		public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight) { this.positionXYZWeight = positionXYZWeight; this.rotationWeight = rotationWeight; }
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name, m_Tag;
		public int fullPathHash { get; internal set; }
		public int shortNameHash { get; internal set; }
		public int nameHash { get { return fullPathHash; } }
		public int tagHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public float speed { get; internal set; }
		public float speedMultiplier { get; internal set; }
		public bool loop { get; internal set; }
		public bool IsName(string name) { return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name); }
		public bool IsTag(string tag) { return m_Tag != null && tag == m_Tag; }
	}

	public struct AnimatorTransitionInfo
	{
		public float normalizedTime { get; internal set; }
		public float duration { get; internal set; }
		public int fullPathHash { get; internal set; }
		public int nameHash { get; internal set; }
		public bool IsName(string name) { return Animator.StringToHash(name) == nameHash; }
	}

	public struct AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
	}

	public class AnimationClip : Motion
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public bool legacy;
		public AnimationEvent[] events = new AnimationEvent[0];
	}
	public class Motion : Object { }

	[Serializable]
	public class AnimationClipPair
	{
		public AnimationClip originalClip;
		public AnimationClip overrideClip;
	}

	/// <summary>One state of the stand-in's controllers: its clip, tag, length, speed and the events of its clip.</summary>
	[Serializable]
	public class AnimatorState
	{
		public string name = "";
		public string tag = "";
		public string clip = "";
		public float length = 1f;
		public float speed = 1f;
		public string speedParameter = "";
		public bool loop = true;
		public AnimationEvent[] events = new AnimationEvent[0];
	}
	[Serializable]
	public class AnimatorTransition
	{
		public string from = "";           // "" or "*" = any state; "Entry" = where the machine is entered
		public string to = "";
		public string trigger = "";        // a trigger or bool parameter that must be set
		public string ifNot = "";          // a bool parameter that must be clear
		public string intParameter = "";   // with intEquals
		public int intEquals;
		public float exitTime = -1f;       // normalised time at which to leave (no condition needed)
		public float duration = 0.25f;     // seconds of cross-fade
	}
	[Serializable]
	public class AnimatorControllerParameter
	{
		public string name = "";
		public AnimatorControllerParameterType type = AnimatorControllerParameterType.Float;
		public float defaultFloat;
		public int defaultInt;
		public bool defaultBool;
	}

	public class RuntimeAnimatorController : Object
	{
		public string defaultState = "";
		public AnimatorState[] states = new AnimatorState[0];
		public AnimatorTransition[] transitions = new AnimatorTransition[0];
		public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
		public AnimationClip[] clipAssets = new AnimationClip[0];
		public virtual AnimationClip[] animationClips { get { return clipAssets; } }
		internal virtual RuntimeAnimatorController Root { get { return this; } }
		AnimationClip ClipOf(AnimatorState s) { return clipAssets.FirstOrDefault(x => x != null && x.name == s.clip); }
		internal virtual float LengthOf(AnimatorState s)
		{
			var c = ClipOf(s);
			return c != null && c.length > 0f ? c.length : s.length;
		}
		internal virtual AnimationEvent[] EventsOf(AnimatorState s)
		{
			var c = ClipOf(s);
			return c != null && c.events.Length > 0 ? c.events : s.events;
		}
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		[SerializeField] RuntimeAnimatorController m_Controller;
		[SerializeField] AnimationClipPair[] m_Clips = new AnimationClipPair[0];
		public AnimatorOverrideController() { }
		public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set
			{
				m_Controller = value;
				var root = value != null ? value.Root : null;
				m_Clips = root == null ? new AnimationClipPair[0] : root.animationClips.Select(c => new AnimationClipPair { originalClip = c, overrideClip = m_Clips.FirstOrDefault(p => p.originalClip == c)?.overrideClip }).ToArray();
			}
		}
		internal override RuntimeAnimatorController Root { get { return m_Controller != null ? m_Controller.Root : this; } }
		public AnimationClipPair[] clips
		{
			get { return m_Clips.Select(p => new AnimationClipPair { originalClip = p.originalClip, overrideClip = p.overrideClip }).ToArray(); }
			// As Unity: each pair overrides its original clip of the controller (matched by name here),
			// and the controller's other clips stay listed.
			set
			{
				var list = m_Clips.Select(p => new AnimationClipPair { originalClip = p.originalClip, overrideClip = p.overrideClip }).ToList();
				foreach (var p in value ?? new AnimationClipPair[0])
				{
					var q = list.FirstOrDefault(x => x.originalClip != null && p.originalClip != null && x.originalClip.name == p.originalClip.name);
					if (q != null) q.overrideClip = p.overrideClip;
					else list.Add(new AnimationClipPair { originalClip = p.originalClip, overrideClip = p.overrideClip });
				}
				m_Clips = list.ToArray();
			}
		}
		public AnimationClip this[string name]
		{
			get { var p = PairOf(name); return p == null ? null : p.overrideClip ?? p.originalClip; }
			set { var p = PairOf(name); if (p != null) p.overrideClip = value; }
		}
		public AnimationClip this[AnimationClip clip] { get { return clip == null ? null : this[clip.name]; } set { if (clip != null) this[clip.name] = value; } }
		public override AnimationClip[] animationClips { get { return m_Clips.Select(p => p.overrideClip ?? p.originalClip).ToArray(); } }
		AnimationClipPair PairOf(string clip) { return m_Clips.FirstOrDefault(x => x.originalClip != null && x.originalClip.name == clip); }
		internal AnimationClip Override(string clip) { return PairOf(clip)?.overrideClip; }
		internal override float LengthOf(AnimatorState s)
		{
			var o = Override(s.clip);
			if (o != null && o.length > 0f) return o.length;
			return m_Controller != null ? m_Controller.LengthOf(s) : s.length;
		}
		internal override AnimationEvent[] EventsOf(AnimatorState s)
		{
			var o = Override(s.clip);
			if (o != null && o.events.Length > 0) return o.events;
			return m_Controller != null ? m_Controller.EventsOf(s) : s.events;
		}
	}

	public class Animator : Behaviour
	{
		[SerializeField] RuntimeAnimatorController m_Controller;
		public AnimatorCullingMode cullingMode;
		public float speed = 1f;
		public bool fireEvents = true;
		readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
		readonly HashSet<string> m_Triggers = new HashSet<string>();
		AnimatorState m_Current, m_Next, m_Entered;
		bool m_AtEntry, m_InIK;
		float m_Time, m_NextTime;           // normalised times
		float m_FadeTime, m_FadeDuration;
		readonly Vector3[] m_IKPos = new Vector3[4];
		readonly Quaternion[] m_IKRot = { Quaternion.identity, Quaternion.identity, Quaternion.identity, Quaternion.identity };
		readonly float[] m_IKPosWeight = new float[4], m_IKRotWeight = new float[4];
		readonly Dictionary<string, float> m_LayerWeights = new Dictionary<string, float>();

		static Animator() { Engine.PreLateUpdate += UpdateAll; }

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; m_Current = null; m_Next = null; }
		}
		/// <summary>
		/// Always true in this stub, where Unity answers whether the avatar is a humanoid one. The
		/// next three members likewise always give zero, where Unity reports the rig's foot height
		/// and root motion.
		/// </summary>
		public bool isHuman { get { return true; } }
		public bool isInitialized { get { return m_Controller != null; } }
		public float leftFeetBottomHeight { get { return 0f; } }
		public Vector3 deltaPosition { get { return Vector3.zero; } }
		public Vector3 velocity { get { return Vector3.zero; } }
		/// <summary>The stand-in keeps where the head was told to look, for those who check it.</summary>
		public Vector3 lookAtPosition { get; private set; }
		public float lookAtWeight { get; private set; }

		/// <summary>
		/// This stub hashes with 32-bit FNV-1a over the characters. Its ids need not equal the ones
		/// Unity gives for the same name, so only ids made by this method match each other.
		/// </summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
				return (int)h;
			}
		}

		RuntimeAnimatorController Root { get { return m_Controller != null ? m_Controller.Root : null; } }
		AnimatorState FindState(string name)
		{
			var root = Root;
			if (root == null || name == null) return null;
			if (name.StartsWith("Base Layer.")) name = name.Substring(11);
			return root.states.FirstOrDefault(s => s.name == name);
		}
		AnimatorState FindState(int hash)
		{
			var root = Root;
			return root == null ? null : root.states.FirstOrDefault(s => StringToHash(s.name) == hash || StringToHash("Base Layer." + s.name) == hash);
		}
		void EnsureState()
		{
			if (m_Current != null || Root == null) return;
			m_Current = FindState(Root.defaultState) ?? Root.states.FirstOrDefault();
			m_Time = 0f; m_AtEntry = true;
		}
		/// <summary>As Unity: an Animator enabled again starts its state machine anew, at its entry.</summary>
		internal void Reenter() { m_Current = null; m_Next = null; m_Entered = null; }

		// ------------------------------------------------------------ parameters
		AnimatorControllerParameter Declared(string name) { var r = Root; return r == null ? null : r.parameters.FirstOrDefault(p => p.name == name); }
		public AnimatorControllerParameter[] parameters { get { var r = Root; return r == null ? new AnimatorControllerParameter[0] : r.parameters; } }
		public void SetFloat(string name, float value) { m_Params[name] = value; }
		/// <summary>
		/// dampTime and deltaTime are ignored and the value is set at once. Unity moves the
		/// parameter toward the value over dampTime.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
		public void SetFloat(int id, float value) { SetFloat(NameOf(id), value); }
		public float GetFloat(string name) { object v; if (m_Params.TryGetValue(name, out v)) return Convert.ToSingle(v); var d = Declared(name); return d != null ? d.defaultFloat : 0f; }
		public float GetFloat(int id) { return GetFloat(NameOf(id)); }
		public void SetInteger(string name, int value) { m_Params[name] = value; }
		public void SetInteger(int id, int value) { SetInteger(NameOf(id), value); }
		public int GetInteger(string name) { object v; if (m_Params.TryGetValue(name, out v)) return Convert.ToInt32(v); var d = Declared(name); return d != null ? d.defaultInt : 0; }
		public int GetInteger(int id) { return GetInteger(NameOf(id)); }
		public void SetBool(string name, bool value) { m_Params[name] = value; }
		public void SetBool(int id, bool value) { SetBool(NameOf(id), value); }
		public bool GetBool(string name) { object v; if (m_Params.TryGetValue(name, out v)) return (bool)v; var d = Declared(name); return d != null && d.defaultBool; }
		public bool GetBool(int id) { return GetBool(NameOf(id)); }
		public void SetTrigger(string name) { m_Triggers.Add(name); }
		public void SetTrigger(int id) { SetTrigger(NameOf(id)); }
		public void ResetTrigger(string name) { m_Triggers.Remove(name); }
		public void ResetTrigger(int id) { ResetTrigger(NameOf(id)); }
		string NameOf(int id)
		{
			var d = parameters.FirstOrDefault(p => StringToHash(p.name) == id);
			if (d != null) return d.name;
			return m_Params.Keys.Concat(m_Triggers).FirstOrDefault(k => StringToHash(k) == id) ?? id.ToString();
		}

		// ------------------------------------------------------------ states
		AnimatorStateInfo Info(AnimatorState s, float t)
		{
			if (s == null) return new AnimatorStateInfo();
			return new AnimatorStateInfo
			{
				m_Name = s.name, m_Tag = s.tag, fullPathHash = StringToHash("Base Layer." + s.name), shortNameHash = StringToHash(s.name),
				tagHash = StringToHash(s.tag), normalizedTime = t, length = m_Controller.LengthOf(s), speed = s.speed,
				speedMultiplier = SpeedParam(s), loop = s.loop
			};
		}
		float SpeedParam(AnimatorState s) { return string.IsNullOrEmpty(s.speedParameter) ? 1f : GetFloat(s.speedParameter); }
		/// <summary>
		/// The layer index is ignored because the stub has one layer, Base Layer. Unity gives the
		/// state of the layer asked for.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { EnsureState(); return Info(m_Current, m_Time); }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) { EnsureState(); return m_Next == null ? new AnimatorStateInfo() : Info(m_Next, m_NextTime); }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layer)
		{
			if (m_Next == null) return new AnimatorTransitionInfo();
			string name = m_Current.name + " -> " + m_Next.name;
			return new AnimatorTransitionInfo { normalizedTime = m_FadeDuration > 0f ? m_FadeTime / m_FadeDuration : 1f, duration = m_FadeDuration, nameHash = StringToHash(name), fullPathHash = StringToHash(name) };
		}
		public bool IsInTransition(int layer) { return m_Next != null; }

		public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
		public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
		public void Play(string stateName, int layer, float normalizedTime) { PlayState(FindState(stateName), stateName, normalizedTime); }
		public void Play(int hash, int layer = -1, float normalizedTime = float.NegativeInfinity) { PlayState(FindState(hash), hash.ToString(), normalizedTime); }
		void PlayState(AnimatorState s, string name, float normalizedTime)
		{
			if (s == null) { Debug.LogWarning("Animator.Play: state " + name + " could not be found"); return; }
			m_Current = s; m_Next = null; m_Entered = null; m_AtEntry = false;
			m_Time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}
		public void CrossFade(string stateName, float normalizedDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			var s = FindState(stateName);
			StartFade(s, stateName, s == null ? 0f : normalizedDuration * m_Controller.LengthOf(s), normalizedTime);
		}
		public void CrossFadeInFixedTime(string stateName, float fixedDuration, int layer = -1, float fixedTime = 0f)
		{
			var s = FindState(stateName);
			StartFade(s, stateName, fixedDuration, s == null ? 0f : fixedTime / Mathf.Max(1E-6f, m_Controller.LengthOf(s)));
		}
		void StartFade(AnimatorState s, string name, float duration, float startTime)
		{
			if (s == null) { Debug.LogWarning("Animator.CrossFade: state " + name + " could not be found"); return; }
			EnsureState();
			m_AtEntry = false;
			if (m_Current == null || duration <= 0f) { PlayState(s, name, startTime); return; }
			m_Next = s; m_NextTime = float.IsNegativeInfinity(startTime) ? 0f : startTime;
			m_FadeTime = 0f; m_FadeDuration = duration;
		}

		/// <summary>
		/// Does nothing in this stub. Unity moves the character so that the body part reaches the
		/// given position and rotation between the two normalised times.
		/// </summary>
		public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime = 1f) { }

		/// <summary>The bone object: a descendant named after the humanoid bone.</summary>
		public Transform GetBoneTransform(HumanBodyBones bone)
		{
			string name = bone.ToString();
			return gameObject.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name);
		}

		// ------------------------------------------------------------ IK (kept, not solved)
		public void SetIKPosition(AvatarIKGoal goal, Vector3 p) { if (m_InIK) m_IKPos[(int)goal] = p; }
		public Vector3 GetIKPosition(AvatarIKGoal goal) { return m_IKPos[(int)goal]; }
		public Quaternion GetIKRotation(AvatarIKGoal goal) { return m_IKRot[(int)goal]; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float w) { if (m_InIK) m_IKPosWeight[(int)goal] = w; }
		public float GetIKPositionWeight(AvatarIKGoal goal) { return m_IKPosWeight[(int)goal]; }
		public void SetLookAtPosition(Vector3 p) { lookAtPosition = p; }
		public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
		/// <summary>
		/// Only the overall weight is kept; the body, head, eyes and clamp weights are ignored
		/// here, unlike Unity, which applies them.
		/// </summary>
		public void SetLookAtWeight(float weight, float bodyWeight) { lookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight) { lookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight) { lookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { lookAtWeight = weight; }

		// ------------------------------------------------------------ the frame
		static void UpdateAll()
		{
			foreach (var a in Object.FindObjectsOfType<Animator>())
				if (a.enabled && a.m_Controller != null) a.Step(Time.deltaTime);
		}
		/// <summary>Advances the state machine by dt seconds (Animator.Update).</summary>
		public void Update(float dt) { if (m_Controller != null) Step(dt); }

		void Step(float dt)
		{
			EnsureState();
			if (m_Current == null) return;
			if (m_AtEntry)
			{
				// the first entry transition whose condition holds picks the state, else the default stays
				m_AtEntry = false;
				var entry = Root.transitions.FirstOrDefault(t => t.from == "Entry" && Holds(t));
				if (entry != null) PlayState(FindState(entry.to), entry.to, 0f);
			}
			float d = dt * speed;
			if (m_Next != null)
			{
				m_FadeTime += Mathf.Abs(dt);
				m_NextTime += Advance(m_Next, d);
				if (m_FadeTime >= m_FadeDuration) { m_Current = m_Next; m_Time = m_NextTime; m_Next = null; }
			}
			float before = m_Time;
			var state = m_Current;
			m_Time += Advance(state, d);
			if (!state.loop && m_Time > 1f) m_Time = Mathf.Max(before, 1f);
			// the first frame of a state also fires its events at time 0, even at speed 0
			if (fireEvents) FireEvents(state, m_Entered != state ? before - 1E-6f : before, m_Time);
			m_Entered = state;
			if (m_Next == null && m_Current == state) CheckTransitions();
			m_InIK = true;
			foreach (var mb in GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Engine.Call(mb, "OnAnimatorIK", 0);
			m_InIK = false;
		}
		float Advance(AnimatorState s, float d)
		{
			float len = m_Controller.LengthOf(s);
			return len <= 0f ? 0f : d * s.speed * SpeedParam(s) / len;
		}
		void FireEvents(AnimatorState s, float from, float to)
		{
			if (to <= from) return;
			float len = Mathf.Max(1E-6f, m_Controller.LengthOf(s));
			foreach (var e in m_Controller.EventsOf(s))
			{
				float at = e.time / len;   // event time is in seconds of the clip
				for (float cycle = Mathf.Max(0f, Mathf.Floor(from)); cycle <= Mathf.Floor(to); cycle++)
				{
					if (!s.loop && cycle > 0f) break;
					float t = cycle + at;
					if (t > from && t <= to)
					{
						// The argument is the event's string if set, else a nonzero int, else a
						// nonzero float, else nothing. Unity passes the parameter that the
						// receiving method's signature asks for, so a float of 0 reaches the
						// receiver there but not here.
						object arg = !string.IsNullOrEmpty(e.stringParameter) ? e.stringParameter : e.intParameter != 0 ? (object)e.intParameter : e.floatParameter != 0f ? (object)e.floatParameter : null;
						if (arg == null) gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
						else gameObject.SendMessage(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		void CheckTransitions()
		{
			foreach (var t in Root.transitions)
			{
				bool any = t.from == "" || t.from == "*";
				if (!any && t.from != m_Current.name) continue;
				if (any && t.to == m_Current.name) continue;
				if (!Holds(t)) continue;
				var target = FindState(t.to);
				if (target != null) StartFade(target, t.to, t.duration, 0f);
				return;
			}
		}
		/// <summary>Whether a transition's conditions hold now; a trigger it needs is used up.</summary>
		bool Holds(AnimatorTransition t)
		{
			bool ok = true;
			if (!string.IsNullOrEmpty(t.trigger))
			{
				object b;
				ok = m_Triggers.Contains(t.trigger) || (m_Params.TryGetValue(t.trigger, out b) && b is bool bb && bb);
			}
			if (ok && !string.IsNullOrEmpty(t.ifNot)) ok = !GetBool(t.ifNot);
			if (ok && !string.IsNullOrEmpty(t.intParameter)) ok = GetInteger(t.intParameter) == t.intEquals;
			if (ok && t.exitTime >= 0f) ok = m_Time >= t.exitTime;
			if (ok && string.IsNullOrEmpty(t.trigger) && string.IsNullOrEmpty(t.ifNot) && string.IsNullOrEmpty(t.intParameter) && t.exitTime < 0f) ok = false;
			if (ok && !string.IsNullOrEmpty(t.trigger)) m_Triggers.Remove(t.trigger);
			return ok;
		}
	}

	public class AnimationState
	{
		public string name = "";
		public float speed = 1f, time, weight = 1f, length = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationClip clip;
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	/// <summary>The legacy Animation component: clips by name with their play state.</summary>
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public WrapMode wrapMode;
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!m_States.TryGetValue(name, out s))
				{
					var c = clips.Concat(new[] { clip }).FirstOrDefault(x => x != null && x.name == name);
					if (c == null) return null;
					m_States[name] = s = new AnimationState { name = name, clip = c, length = c.length };
				}
				return s;
			}
		}
		public bool isPlaying { get { return m_States.Values.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>
		/// Play resets the state's time, but nothing in this stub advances time, so a played state
		/// stays enabled at time 0 until it is stopped. In Unity the time runs on and the state
		/// ends according to its wrap mode.
		/// </summary>
		public bool Play(string name) { var s = this[name]; if (s == null) return false; foreach (var o in m_States.Values) o.enabled = false; s.enabled = true; s.time = 0f; return true; }
		/// <summary>
		/// Plays at once and ignores fadeLength. Unity blends from the clips already playing over
		/// fadeLength seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength = 0.3f) { Play(name); }
		public void Stop() { foreach (var s in m_States.Values) s.enabled = false; }
		public void Stop(string name) { var s = this[name]; if (s != null) s.enabled = false; }
		public System.Collections.IEnumerator GetEnumerator() { return m_States.Values.GetEnumerator(); }
	}
}
