// Replacement for the NGUI-style UI library (not served by a registry): tweens, which run over simulated
// time (alpha of a widget or panel, a transform between two others, scale and position), and UIPlayTween,
// which plays the tweens of a target.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	public enum Trigger { OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate, OnActivateTrue, OnActivateFalse, OnDoubleClick, OnSelect, OnSelectTrue, OnSelectFalse }
	public enum EnableCondition { DoNothing = 0, EnableThenPlay, IgnoreDisabledState }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }
	public static UITweener current;
	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor;
	float mAmountPerDelta = 1000f;
	float mStartTime = -1f;

	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration) { mDuration = duration; mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta); }
			return mAmountPerDelta;
		}
	}
	float mDuration;
	public AnimationOrTween.Direction direction { get { return amountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; } }

	void Start() { Update(); }
	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (mStartTime < 0f) mStartTime = time + delay;
		if (time < mStartTime) return;
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mAmountPerDelta = -mAmountPerDelta; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mAmountPerDelta = -mAmountPerDelta; }
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			current = this;
			EventDelegate.Execute(onFinished);
			current = null;
		}
		else Sample(mFactor, false);
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		// BounceIn and BounceOut get no shaping here and play as Linear, and no animation curve is
		// applied. NGUI bounces for those two methods and runs every factor through the tween's
		// curve.
		switch (method)
		{
			case Method.EaseIn: val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val)); break;
			case Method.EaseOut: val = Mathf.Sin(0.5f * Mathf.PI * val); break;
			case Method.EaseInOut: val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI); break;
		}
		OnUpdate(val, isFinished);
	}
	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		mStartTime = -1f;
		enabled = true;
		Update();
	}
	public void PlayForward() { Play(true); }
	public void Toggle() { if (mFactor > 0f) mAmountPerDelta = -amountPerDelta; else mAmountPerDelta = Mathf.Abs(amountPerDelta); enabled = true; }
	public void ResetToBeginning() { mStartTime = -1f; mFactor = amountPerDelta < 0f ? 1f : 0f; Sample(mFactor, false); }

	/// <summary>Starts a tween of type T on the object (adding it when missing), as NGUI's Begin methods do.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStartTime = -1f;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}

	/// <summary>A tween begun with no duration jumps to its end and stops.</summary>
	protected void EndIfInstant()
	{
		if (duration <= 0f) { Sample(1f, true); enabled = false; }
	}
}

public class TweenAlpha : UITweener
{
	[Range(0f, 1f)] public float from = 1f;
	[Range(0f, 1f)] public float to = 1f;
	public float value
	{
		get
		{
			var rect = GetComponent<UIRect>();
			if (rect != null) return rect.alpha;
			var r = GetComponent<Renderer>();
			return r != null && r.sharedMaterial != null ? r.material.color.a : 1f;
		}
		set
		{
			var rect = GetComponent<UIRect>();
			if (rect != null) { rect.alpha = value; return; }
			var r = GetComponent<Renderer>();
			if (r != null && r.sharedMaterial != null) { var c = r.material.color; c.a = value; r.material.color = c; }
		}
	}
	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		var comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.EndIfInstant();
		return comp;
	}
}

public class TweenTransform : UITweener
{
	public Transform from, to;
	public bool parentWhenFinished;
	Vector3 mPos; Quaternion mRot; Vector3 mScale;
	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		if (from == null) { from = new GameObject(name + " From").transform; from.position = transform.position; from.rotation = transform.rotation; from.localScale = transform.localScale; }
		transform.position = Vector3.Lerp(from == transform ? mPos : from.position, to.position, factor);
		transform.rotation = Quaternion.Slerp(from == transform ? mRot : from.rotation, to.rotation, factor);
		transform.localScale = Vector3.Lerp(from == transform ? mScale : from.localScale, to.localScale, factor);
		if (parentWhenFinished && isFinished) transform.parent = to;
	}
	public static TweenTransform Begin(GameObject go, float duration, Transform to) { return Begin(go, duration, null, to); }
	public static TweenTransform Begin(GameObject go, float duration, Transform from, Transform to)
	{
		var comp = Begin<TweenTransform>(go, duration);
		comp.from = from; comp.to = to;
		comp.mPos = go.transform.position; comp.mRot = go.transform.rotation; comp.mScale = go.transform.localScale;
		comp.EndIfInstant();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale; comp.to = scale;
		comp.EndIfInstant();
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public bool worldSpace;
	protected override void OnUpdate(float factor, bool isFinished)
	{
		var p = Vector3.Lerp(from, to, factor);
		if (worldSpace) transform.position = p; else transform.localPosition = p;
	}
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition; comp.to = pos;
		comp.EndIfInstant();
		return comp;
	}
}

/// <summary>Plays the tweens of its target (in the same group) forward or in reverse.</summary>
public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	/// <summary>
	/// resetIfDisabled is never read here, so setting it has no effect, unlike in NGUI.
	/// </summary>
	public bool resetOnPlay, resetIfDisabled, includeChildren;
	public AnimationOrTween.EnableCondition ifDisabledOnPlay = AnimationOrTween.EnableCondition.DoNothing;
	public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	readonly List<UITweener> mPlaying = new List<UITweener>();

	/// <summary>
	/// Only the OnClick trigger is acted on here. A UIPlayTween set to any other trigger plays only
	/// when Play is called, whereas NGUI also answers hover, press, double click, select and
	/// activation.
	/// </summary>
	void OnClick() { if (enabled && trigger == AnimationOrTween.Trigger.OnClick) Play(true); }

	public void Play(bool forward)
	{
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;
		if (!go.activeSelf)
		{
			if (ifDisabledOnPlay != AnimationOrTween.EnableCondition.EnableThenPlay) return;
			go.SetActive(true);
		}
		if (playDirection == AnimationOrTween.Direction.Reverse) forward = !forward;
		var tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		mPlaying.Clear();
		foreach (var tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (resetOnPlay) tw.ResetToBeginning();
			if (playDirection == AnimationOrTween.Direction.Toggle) tw.Toggle(); else tw.Play(forward);
			mPlaying.Add(tw);
			EventDelegate.Add(tw.onFinished, () => Finished(tw, go, forward), true);
		}
		if (mPlaying.Count == 0) EventDelegate.Execute(onFinished);
	}
	void Finished(UITweener tw, GameObject go, bool forward)
	{
		mPlaying.Remove(tw);
		if (mPlaying.Count > 0) return;
		if ((disableWhenFinished == AnimationOrTween.DisableCondition.DisableAfterForward && forward) ||
			(disableWhenFinished == AnimationOrTween.DisableCondition.DisableAfterReverse && !forward)) go.SetActive(false);
		EventDelegate.Execute(onFinished);
	}
}
