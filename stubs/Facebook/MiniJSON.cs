// Stand-in for the Facebook SDK for Unity's bundled MiniJSON (Facebook.MiniJSON.Json): plain JSON text to and
// from Dictionary<string, object> / List<object> / string / long / double / bool / null, as MiniJSON does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Objects keep their key order. Integers become long, other numbers double. Bad text gives null.
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				// This strict parse gives null for text that MiniJSON's lenient parser accepts,
				// such as a trailing comma, and for nesting deeper than 64 levels.
				using (var doc = JsonDocument.Parse(json))
					return ToObject(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					foreach (var p in e.EnumerateObject())
						dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (var item in e.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					var raw = e.GetRawText();
					// An integer outside long range, or a number with an exponent but no '.',
					// becomes a double here; MiniJSON parses any number without '.' as long and
					// gives 0 when that fails.
					if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l))
						return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string Serialize(object obj)
		{
			var sb = new StringBuilder();
			SerializeValue(obj, sb);
			return sb.ToString();
		}

		static void SerializeValue(object value, StringBuilder sb)
		{
			if (value == null)
				sb.Append("null");
			else if (value is string s)
				SerializeString(s, sb);
			else if (value is bool b)
				sb.Append(b ? "true" : "false");
			else if (value is IDictionary dict)
			{
				sb.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dict)
				{
					if (!first)
						sb.Append(',');
					SerializeString(entry.Key.ToString(), sb);
					sb.Append(':');
					SerializeValue(entry.Value, sb);
					first = false;
				}
				sb.Append('}');
			}
			else if (value is IList list)
			{
				sb.Append('[');
				bool first = true;
				foreach (var item in list)
				{
					if (!first)
						sb.Append(',');
					SerializeValue(item, sb);
					first = false;
				}
				sb.Append(']');
			}
			else if (value is char c)
				SerializeString(c.ToString(), sb);
			else if (value is float f)
				sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
			else if (value is int || value is uint || value is long || value is sbyte || value is byte || value is short || value is ushort || value is ulong)
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			else if (value is double || value is decimal)
				sb.Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
			else
				SerializeString(value.ToString(), sb);
		}

		static void SerializeString(string str, StringBuilder sb)
		{
			sb.Append('"');
			foreach (var c in str)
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
						if (c >= 32 && c <= 126)
							sb.Append(c);
						else
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						break;
				}
			}
			sb.Append('"');
		}
	}
}
