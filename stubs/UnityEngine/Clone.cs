// Stand-in for the Unity engine (UnityEngine): Instantiate. Clones the whole hierarchy, copies the
// serialised fields of every component, points references that lead inside the original at the
// clone's objects, names the clone "<name>(Clone)" and wakes it once it is whole.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			// A null original logs an error and gives null in this stub, unlike Unity, whose
			// Instantiate throws an ArgumentException.
			if (original == null) { Debug.LogError("The Object you want to instantiate is null."); return null; }
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null)
			{
				var copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			int saved = s_CreatingAssets;
			s_CreatingAssets = 0;
			BeginDefer();
			GameObject clone;
			try
			{
				clone = CloneGameObject(srcRoot, map, pairs);
				foreach (var p in pairs) Serializer.CopyFields(p.Key, p.Value, map);
				clone.name = srcRoot.name + "(Clone)";
				var t = clone.transform;
				if (parent != null)
				{
					if (worldSpace) { t.SetParent(parent, false); t.position = srcRoot.transform.position; t.rotation = srcRoot.transform.rotation; }
					else t.SetParent(parent, false);
				}
				if (position.HasValue) t.position = position.Value;
				if (rotation.HasValue) t.rotation = rotation.Value;
			}
			finally
			{
				s_CreatingAssets = saved;
				EndDefer();
			}
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneGameObject(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var g = new GameObject(src.name);
			g.m_ActiveSelf = src.m_ActiveSelf;
			g.tag = src.tag;
			g.layer = src.layer;
			map[src] = g;
			map[src.transform] = g.transform;
			pairs.Add(new KeyValuePair<Component, Component>(src.transform, g.transform));
			foreach (var c in src.m_Components.ToList())
			{
				if (c is Transform || c.m_Destroyed) continue;
				var copy = AttachRaw(g, c.GetType());
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (var child in src.transform.m_Children.ToList())
			{
				if (child.m_Destroyed) continue;
				var cg = CloneGameObject(child.gameObject, map, pairs);
				cg.transform.SetParent(g.transform, false);
			}
			return g;
		}

		/// <summary>Adds a component without its required companions (the clone brings its own).</summary>
		static Component AttachRaw(GameObject go, System.Type type)
		{
			var c = (Component)System.Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour mb && !go.m_IsAsset)
			{
				s_Behaviours.Add(mb);
				if (go.activeInHierarchy) s_DeferredAwake.Add(mb);
			}
			return c;
		}
	}
}
