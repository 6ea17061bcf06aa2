/*
 * Gathers the transforms of a hierarchy and the components or interfaces on them. It also finds a
 * specializer controller, with a shared fallback.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameObjectUtility  {
	
	public static void GetAllTransform(Transform transform, ref List<Transform> list) {
		// Adds the parent before recursing, giving a depth-first pre-order; the list must already
		// exist.
		list.Add(transform);
		for (int i = 0; i < transform.childCount; i++) {
			GetAllTransform(transform.GetChild(i), ref list);
		}
	}

	//指定オブジェクト内からコンポーネント探索
	public static T[] GetComponentsInChildren<T>(List<Transform> transforms) where T : Component
	{
		// Results keep the order of the given list, with all components of one transform together.
		List<T> results = new List<T>();

		foreach (var tf in transforms) {
			T[] components = tf.GetComponents<T>();
			if (components == null)
				continue;

			results.AddRange (components);
		}

		return results.ToArray ();
	}
	
	/// <summary>Returns an array of objects that implement interface T.</summary>
	public static T[] GetInterfaces<T>(this GameObject go) where T : class
	{
		// Returns null, not an empty array, when T is not an interface.
		if(!typeof(T).IsInterface) return null;
		
		var list = new List<T>();
		var comps = go.GetComponents<Component>();
		foreach(var c in comps)
		{
			T asInterface = c as T;
			if(asInterface == null)
			{
				continue;
			}
			list.Add(asInterface);
		}
		return list.ToArray();
	}
	
	public static ISpecializerController GetSpecializerController(this GameObject go)
	{
		ISpecializerController controller = go.GetComponent<SpecializerController>();
		if (controller == null) {
			return SpecializerControllerEmpty.sharedInstance;
		}
		return controller;
	}
}
