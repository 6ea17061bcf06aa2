// Stand-in for the Unity engine (UnityEngine): small device and editor services that the game touches -
// Profiler (the process's memory), GUITexture, SystemInfo, Handheld.
using System;

namespace UnityEngine
{
	public static class Profiler
	{
		public static bool enabled { get; set; }
		public static uint GetTotalAllocatedMemory() { return (uint)Math.Min(uint.MaxValue, GC.GetTotalMemory(false)); }
		public static uint GetTotalReservedMemory() { return (uint)Math.Min(uint.MaxValue, Math.Max(GC.GetTotalMemory(false), Environment.WorkingSet)); }
		public static uint GetMonoHeapSize() { return GetTotalReservedMemory(); }
		public static uint GetMonoUsedSize() { return GetTotalAllocatedMemory(); }
		public static void BeginSample(string name) { }
		public static void EndSample() { }
	}

	public class GUIElement : Behaviour { }
	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
	}
	public class GUIText : GUIElement { public string text = ""; public Color color = Color.white; }

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceUniqueIdentifier { get { return "00000000000000000000000000000000"; } }
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsAccelerometer { get { return true; } }
	}

	public static class Handheld
	{
		public static void Vibrate() { }
		public static void SetActivityIndicatorStyle(int style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}
}

namespace UnityEngine.UI
{
	/// <summary>The namespace exists because a file of the game imports it; nothing from it is used.</summary>
	internal static class NamespaceMarker { }
}
