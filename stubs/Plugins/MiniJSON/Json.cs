// Replacement for the MiniJSON library (no registry serves it): Json.Deserialize and Json.Serialize in its
// shapes - objects as Dictionary<string,object> (in file order), arrays as List<object>, whole numbers as
// long, other numbers as double - handing the parsing on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>The value of a JSON text, or null when the text is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (var doc = JsonDocument.Parse(json))
					return Convert(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var d = new Dictionary<string, object>();
					foreach (var p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
					return d;
				case JsonValueKind.Array:
					var l = new List<object>();
					foreach (var x in e.EnumerateArray()) l.Add(Convert(x));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long n;
					return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			var s = new MemoryStream();
			using (var w = new Utf8JsonWriter(s)) Write(w, obj);
			return Encoding.UTF8.GetString(s.ToArray());
		}

		static void Write(Utf8JsonWriter w, object v)
		{
			switch (v)
			{
				case null: w.WriteNullValue(); break;
				case string str: w.WriteStringValue(str); break;
				case bool b: w.WriteBooleanValue(b); break;
				case char c: w.WriteStringValue(c.ToString()); break;
				case IDictionary dict:
					w.WriteStartObject();
					foreach (DictionaryEntry p in dict) { w.WritePropertyName(p.Key.ToString()); Write(w, p.Value); }
					w.WriteEndObject();
					break;
				case IEnumerable list:
					w.WriteStartArray();
					foreach (var x in list) Write(w, x);
					w.WriteEndArray();
					break;
				case float f: w.WriteNumberValue(f); break;
				case double dbl: w.WriteNumberValue(dbl); break;
				case decimal m: w.WriteNumberValue(m); break;
				case IConvertible num when v.GetType().IsPrimitive: w.WriteNumberValue(num.ToInt64(CultureInfo.InvariantCulture)); break;
				default: w.WriteStringValue(v.ToString()); break;
			}
		}
	}
}
