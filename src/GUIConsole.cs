// Replacement for the on-screen log console GUIConsole (an outside debug tool that no registry serves):
// gathers Debug.Log messages and, while isShow, shows those of the chosen LogFilter through the GUI in
// LogExtension's colours. It sits in src/ because LogExtension, which it uses, is internal to this assembly.
using System.Collections.Generic;
using UnityEngine;

public class GUIConsole : MonoBehaviour
{
	public enum LogFilter { All, Log, Warning, Error }

	public bool isShow;
	public LogFilter filter = LogFilter.All;
	public int maxEntries = 200;
	readonly List<KeyValuePair<string, LogType>> m_Entries = new List<KeyValuePair<string, LogType>>();

	void OnEnable() { Application.logMessageReceived += HandleLog; }
	void OnDisable() { Application.logMessageReceived -= HandleLog; }

	void HandleLog(string message, string stackTrace, LogType type)
	{
		m_Entries.Add(new KeyValuePair<string, LogType>(message, type));
		if (m_Entries.Count > maxEntries) m_Entries.RemoveAt(0);
	}

	public void Show() { isShow = true; }
	public void Hide() { isShow = false; }

	void OnGUI()
	{
		if (!isShow) return;
		foreach (LogFilter f in System.Enum.GetValues(typeof(LogFilter)))
			if (GUILayout.Button(f.ToString())) filter = f;
		if (GUILayout.Button("Clear")) m_Entries.Clear();
		foreach (var e in m_Entries)
		{
			LogFilter level = e.Value.GetFilter();
			if (filter != LogFilter.All && level != filter) continue;
			GUI.contentColor = level.GetContentColor();
			GUILayout.Label(e.Key);
		}
		GUI.contentColor = Color.white;
	}
}
