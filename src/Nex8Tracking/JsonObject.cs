/*
 * Builds JSON object text one key at a time: each Put turns its value into JSON text at once, Set
 * stores that text under the key, and ToJsonString joins the stored pieces. Strings go through
 * Quote, numbers are written in the invariant culture, and a nested JsonObjectArray is written
 * through its own ToJsonString.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Nex8Tracking.Internal.Serialize
{
	/// <summary>
	/// A JSON object built key by key. Keys keep the order of their first Put; a second Put of a
	/// key replaces its value.
	/// </summary>
	public class JsonObject
	{
		private readonly List<string> keys = new List<string>();
		private readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public void Put(string key, string value)
		{
			// A null string is stored as the bare literal null, not as a quoted string.
			Set(key, value == null ? "null" : Quote(value));
		}

		public void Put(string key, int value)
		{
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public void Put(string key, double value)
		{
			// The "R" format keeps enough digits to read the same double back, and the invariant
			// culture keeps the decimal point a dot, so 1.5 gives 1.5 and never 1,5.
			Set(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public void Put(string key, JsonObjectArray value)
		{
			Set(key, value == null ? "null" : value.ToJsonString());
		}

		private void Set(string key, string json)
		{
			// Checking before the assignment keeps keys free of duplicates: Put("a",1),
			// Put("b",2), Put("a",3) gives {"a":3,"b":2}.
			if (!values.ContainsKey(key))
			{
				keys.Add(key);
			}
			values[key] = json;
		}

		public string ToJsonString()
		{
			StringBuilder sb = new StringBuilder("{");
			for (int i = 0; i < keys.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				// Keys are quoted here; values are already JSON text and go in unchanged. With no
				// keys the result is {}.
				sb.Append(Quote(keys[i])).Append(':').Append(values[keys[i]]);
			}
			return sb.Append('}').ToString();
		}

		/// <summary>
		/// A JSON string literal: quote, backslash and control characters escaped.
		/// </summary>
		internal static string Quote(string s)
		{
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
						{
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						}
						else
						{
							sb.Append(c);
						}
						break;
				}
			}
			return sb.Append('"').ToString();
		}
	}
}
