// Replacement for the NGUI-style UI library (not served by a registry): EventDelegate, the inspector
// callback that buttons, tweens and the game's own lists call - a target component and a method name, or a
// callback set in code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>An argument set in the inspector: an object, or one of its fields or properties.</summary>
	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		public Parameter() { }
		public Parameter(UnityEngine.Object obj) { this.obj = obj; }
		public object value
		{
			get
			{
				if (obj == null || string.IsNullOrEmpty(@field)) return obj;
				var t = obj.GetType();
				var f = t.GetField(@field);
				if (f != null) return f.GetValue(obj);
				var p = t.GetProperty(@field);
				return p != null ? p.GetValue(obj) : null;
			}
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters = new Parameter[0];
	public bool oneShot;
	[NonSerialized] Callback mCachedCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }
	public Parameter[] parameters { get { return mParameters; } set { mParameters = value ?? new Parameter[0]; } }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCachedCallback = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCachedCallback = null; } }
	public bool isValid { get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }
	public bool isEnabled { get { return isValid && (mTarget == null || mTarget.enabled); } }

	void Set(Callback call)
	{
		mCachedCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
	}
	public void Set(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; mCachedCallback = null; }

	/// <summary>Calls the method; false when there is nothing valid to call.</summary>
	public bool Execute()
	{
		if (mCachedCallback != null)
		{
			if (mCachedCallback.Target is UnityEngine.Object o && !o) return false;
			mCachedCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		var m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
			Array.ConvertAll(mParameters, p => p.value != null ? p.value.GetType() : typeof(UnityEngine.Object)), null)
			?? Array.Find(mTarget.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic), x => x.Name == mMethodName && x.GetParameters().Length == mParameters.Length);
		if (m == null) { Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType()); return false; }
		var result = m.Invoke(mTarget, mParameters.Length == 0 ? null : Array.ConvertAll(mParameters, p => p.value));
		if (result is System.Collections.IEnumerator e) mTarget.StartCoroutine(e);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			var d = list[i];
			// A null entry is removed from the list here, while NGUI steps over it and leaves it
			// in place.
			if (d == null) { list.RemoveAt(i); continue; }
			// Only a failure inside a method found by reflection is caught and logged here. An
			// exception from a callback set in code stops the loop and reaches the caller, whereas
			// NGUI logs any exception and goes on to the next entry.
			try { d.Execute(); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			if (i >= list.Count) break;
			if (list[i] != d) continue;
			if (d.oneShot) { list.RemoveAt(i); continue; }
			i++;
		}
	}
	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		foreach (var d in list) if (d != null && d.isValid) return true;
		return false;
	}
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		var d = new EventDelegate(callback);
		list.Clear();
		list.Add(d);
		return d;
	}
	public static void Set(List<EventDelegate> list, EventDelegate del) { if (list != null) { list.Clear(); list.Add(del); } }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (var x in list) if (x != null && x.mCachedCallback == callback) return x;
		var d = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(d);
		return d;
	}
	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		return list.RemoveAll(x => x != null && x.mCachedCallback == callback) > 0;
	}
	public override string ToString() { return mTarget != null ? mTarget.GetType().Name + "/" + mMethodName : (mMethodName ?? "[delegate]"); }
}
