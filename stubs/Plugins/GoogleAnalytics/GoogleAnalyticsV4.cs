// Stand-in for the Google Analytics (v4) plug-in: a component that keeps and logs the screens and events
// that would be sent; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public string bundleVersion = "";
	public bool sessionStarted { get; private set; }
	/// <summary>What was sent, in order: "screen:NAME" or "event:category/action/label/value".</summary>
	public readonly List<string> hits = new List<string>();

	/// <summary>The plug-in's object lives for the whole run.</summary>
	void Awake() { DontDestroyOnLoad(gameObject); }

	public void StartSession() { sessionStarted = true; Debug.Log("GoogleAnalyticsV4: session started, version " + bundleVersion); }
	public void StopSession() { sessionStarted = false; }
	public void LogScreen(string title) { hits.Add("screen:" + title); Debug.Log("GoogleAnalyticsV4: screen " + title); }
	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		string hit = eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value;
		hits.Add("event:" + hit);
		Debug.Log("GoogleAnalyticsV4: event " + hit);
	}
}
