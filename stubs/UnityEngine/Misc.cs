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
	}

	public class GUIElement : Behaviour { }
	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public static class SystemInfo
	{
		public static string deviceName { get { return Environment.MachineName; } }
	}

	public static class Handheld
	{
	}
}

namespace UnityEngine.UI
{
	/// <summary>The namespace exists because a file of the game imports it; nothing from it is used.</summary>
	internal static class NamespaceMarker { }
}
