// Stand-in for the Unity engine (UnityEngine): the Android bridge. AndroidJavaClass and AndroidJavaObject
// call C# stand-ins registered by Java class name ([AndroidJavaStandIn]); the device's own classes that the
// game calls (android.os.Environment, com.unity3d.player.UnityPlayer, java.io.File) are here, the native
// plug-ins' stand-ins sit with the plug-ins.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Marks a C# class as the stand-in for a Java class, reached through AndroidJavaClass.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AndroidJavaStandInAttribute : Attribute
	{
		public readonly string className;
		public AndroidJavaStandInAttribute(string className) { this.className = className; }
	}

	public class AndroidJavaException : Exception { public AndroidJavaException(string message) : base(message) { } }

	public class AndroidJavaObject : IDisposable
	{
		internal object m_Target;   // the stand-in instance, or null for a class
		internal Type m_Type;

		protected AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args)
		{
			m_Type = Resolve(className);
			m_Target = Activator.CreateInstance(m_Type, Unwrap(args));
		}
		internal AndroidJavaObject(object target) { m_Target = target; m_Type = target.GetType(); }

		internal static Type Resolve(string className)
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (var t in types)
				{
					var a = t.GetCustomAttribute<AndroidJavaStandInAttribute>();
					if (a != null && a.className == className) return t;
				}
			}
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}
		static object[] Unwrap(object[] args) { return (args ?? new object[0]).Select(a => a is AndroidJavaObject o ? o.m_Target : a).ToArray(); }

		object Invoke(string name, bool isStatic, object[] args)
		{
			args = Unwrap(args);
			if (name == "toString" && !isStatic && m_Target != null && m_Type.GetMethod("toString") == null) return m_Target.ToString();
			var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			// Picks the first public method with this name and argument count, then converts each
			// argument with Convert.ChangeType to its parameter type. Unity instead looks up the
			// Java method by a signature built from the argument types. So overloads with the same
			// number of parameters are told apart in Unity but not here.
			var m = m_Type.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
			if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + name + " in " + m_Type.Name);
			var ps = m.GetParameters();
			for (int i = 0; i < args.Length; i++)
				if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i])) args[i] = Convert.ChangeType(args[i], ps[i].ParameterType);
			try { return m.Invoke(isStatic ? null : m_Target, args); }
			catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
		}
		static T As<T>(object r)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return r == null ? default(T) : (T)(object)(r as AndroidJavaObject ?? new AndroidJavaObject(r));
			if (r == null) return default(T);
			return r is T t ? t : (T)Convert.ChangeType(r, typeof(T));
		}
		object Field(string name, bool isStatic)
		{
			var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			var f = m_Type.GetField(name, flags);
			if (f != null) return f.GetValue(isStatic ? null : m_Target);
			var p = m_Type.GetProperty(name, flags);
			if (p != null) return p.GetValue(isStatic ? null : m_Target);
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name);
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, false, args); }
		public T Call<T>(string methodName, params object[] args) { return As<T>(Invoke(methodName, false, args)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, true, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Invoke(methodName, true, args)); }
		public T Get<T>(string fieldName) { return As<T>(Field(fieldName, false)); }
		public T GetStatic<T>(string fieldName) { return As<T>(Field(fieldName, true)); }
		public void Set<T>(string fieldName, T value) { m_Type.GetField(fieldName)?.SetValue(m_Target, value); }
		public void SetStatic<T>(string fieldName, T value) { m_Type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static)?.SetValue(null, value); }
		/// <summary>
		/// Does nothing in this stub. In Unity, Dispose releases the reference to the Java object.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { m_Type = Resolve(className); }
	}
	/// <summary>
	/// The interface name is ignored and no Java interface is implemented. In Unity, the proxy
	/// answers Java calls made on that interface.
	/// </summary>
	public class AndroidJavaProxy { public AndroidJavaProxy(string javaInterface) { } }
}

namespace UnityEngine.DeviceStandIns
{
	/// <summary>java.io.File: a path on the device.</summary>
	[AndroidJavaStandIn("java.io.File")]
	public class JavaFile
	{
		readonly string m_Path;
		public JavaFile(string path) { m_Path = path; }
		public string getPath() { return m_Path; }
		public bool exists() { return Directory.Exists(m_Path) || File.Exists(m_Path); }
		public override string ToString() { return m_Path; }
	}

	/// <summary>android.os.Environment: the storage folders, from GAME_MUSIC_DIR (the device's Music folder).</summary>
	[AndroidJavaStandIn("android.os.Environment")]
	public static class AndroidEnvironment
	{
		public static string DIRECTORY_MUSIC = "Music";
		/// <summary>GAME_MUSIC_DIR, else the Music folder in the app's storage, which a device always has.</summary>
		public static string MusicFolder
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("GAME_MUSIC_DIR");
				if (!string.IsNullOrEmpty(dir)) return dir;
				return Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Music")).FullName;
			}
		}
		public static JavaFile getExternalStorageDirectory() { return new JavaFile(Path.GetDirectoryName(Path.GetFullPath(MusicFolder).TrimEnd('/')) ?? "/"); }
		public static JavaFile getExternalStoragePublicDirectory(string type)
		{
			return type == DIRECTORY_MUSIC ? new JavaFile(MusicFolder) : new JavaFile(Path.Combine(getExternalStorageDirectory().getPath(), type));
		}
	}

	/// <summary>The player's activity handed to plug-ins.</summary>
	public class UnityActivity
	{
		public override string ToString() { return "com.unity3d.player.UnityPlayerActivity"; }
	}

	[AndroidJavaStandIn("com.unity3d.player.UnityPlayer")]
	public static class UnityPlayer
	{
		public static readonly UnityActivity currentActivity = new UnityActivity();
	}
}
