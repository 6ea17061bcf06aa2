// Replacement for the on-screen log console GUIConsole (an outside debug tool that no registry serves):
// gathers Debug.Log messages, filtered by level, and shows them through the GUI while isShow, coloured by
// LogExtension. It sits in src/ because LogExtension, which it uses, is internal to this assembly.
using System.Collections.Generic;
using UnityEngine;

public class GUIConsole : MonoBehaviour
{
	public enum LogFilter { All, Log, Warning, Error }

	public struct Entry
	{
		public string message;
		public string stackTrace;
		public LogType type;
	}

	public bool isShow;
	public LogFilter filter = LogFilter.All;
	public int maxEntries = 200;
	readonly List<Entry> m_Entries = new List<Entry>();

	public IList<Entry> entries { get { return m_Entries.AsReadOnly(); } }

	void OnEnable() { Application.logMessageReceived += HandleLog; }
	void OnDisable() { Application.logMessageReceived -= HandleLog; }

	void HandleLog(string message, string stackTrace, LogType type)
	{
		m_Entries.Add(new Entry { message = message, stackTrace = stackTrace, type = type });
		if (m_Entries.Count > maxEntries) m_Entries.RemoveAt(0);
	}

	public void Show() { isShow = true; }
	public void Hide() { isShow = false; }
	public void Clear() { m_Entries.Clear(); }

	/// <summary>Whether an entry of this type is shown under the filter.</summary>
	public static bool Passes(LogFilter filter, LogType type)
	{
		return filter == LogFilter.All || type.GetFilter() == filter;
	}

	/// <summary>The messages that the console shows under its current filter.</summary>
	public List<string> Visible()
	{
		var shown = new List<string>();
		foreach (var e in m_Entries) if (Passes(filter, e.type)) shown.Add(e.message);
		return shown;
	}

	void OnGUI()
	{
		if (!isShow) return;
		foreach (LogFilter f in System.Enum.GetValues(typeof(LogFilter)))
			if (GUILayout.Button(f.ToString())) filter = f;
		if (GUILayout.Button("Clear")) Clear();
		foreach (var e in m_Entries)
		{
			if (!Passes(filter, e.type)) continue;
			GUI.contentColor = e.type.GetFilter().GetContentColor();
			GUILayout.Label(e.message);
		}
		GUI.contentColor = Color.white;
	}
}
