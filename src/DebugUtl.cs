/*
 * Joins any number of values with ", " and logs them as one message; for example, Log(3, "ok",
 * true) logs "3, ok, True".
 */
using UnityEngine;
using System.Text;

public static class DebugUtl {
	public static void Log(params object[] objects) {

		var sb = new StringBuilder();
		bool first = true;
		// The first flag keeps the separator off the front; with no arguments, an empty message is
		// logged.
		foreach (var o in objects) {
			if (first) {
				first = false;
			} else {
				sb.Append(", ");
			}
			sb.Append(o);
		}
		Debug.Log(sb);
	}
}
