// Stand-in for the Unity engine (UnityEngine): the serialisation rules that Instantiate follows when it
// clones objects - public and [SerializeField] fields of serialisable types, references into the cloned
// hierarchy pointed at the clone's objects, [Serializable] classes, arrays and lists copied by value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serializer
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		/// <summary>The fields Unity would serialise on an object of this type, base classes first.</summary>
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] result;
			if (s_Fields.TryGetValue(type, out result)) return result;
			var chain = new List<Type>();
			for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
			var list = new List<FieldInfo>();
			foreach (var t in chain)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!IsSerializableType(f.FieldType)) continue;
					list.Add(f);
				}
			s_Fields[type] = result = list.ToArray();
			return result;
		}

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
			if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
			return t.IsSerializable && !typeof(IEnumerable).IsAssignableFrom(t);
		}
		static bool IsSerializableElement(Type t) { return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(t); }

		/// <summary>Copies the serialised fields of src into dst, mapping references through map.</summary>
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (var f in SerializedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o)
			{
				Object mapped;
				return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
			}
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (depth > 7) return null;
			if (t.IsArray)
			{
				var a = (Array)v;
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
				return list;
			}
			if (t.IsValueType)
			{
				if (t.Namespace == "UnityEngine") return v;
				object copy = Activator.CreateInstance(t);
				foreach (var f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			if (!IsSerializableType(t)) return v;
			object inst = NewInstance(t);
			foreach (var f in SerializedFields(t)) f.SetValue(inst, CopyValue(f.GetValue(v), map, depth + 1));
			return inst;
		}

		/// <summary>
		/// What Unity's serialisation gives a new object: serialised fields left null become empty strings,
		/// empty arrays and lists, and new instances of [Serializable] classes.
		/// </summary>
		internal static void FillDefaults(object o, int depth = 0)
		{
			if (depth > 7) return;
			foreach (var f in SerializedFields(o.GetType()))
			{
				var t = f.FieldType;
				if (t.IsValueType || typeof(Object).IsAssignableFrom(t)) continue;
				object v = f.GetValue(o);
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (t.IsGenericType) v = Activator.CreateInstance(t);
					else v = NewInstance(t);
					f.SetValue(o, v);
				}
				if (!(v is string) && !(v is IEnumerable)) FillDefaults(v, depth + 1);
			}
		}

		internal static object NewInstance(Type t)
		{
			var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}
	}
}
