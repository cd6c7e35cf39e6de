// Stand-in for the Prime31 plugin utilities (Prime31.Json, Prime31.Utils): plain JSON decoding and logging.
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public static class Json
	{
		// Decodes JSON text into Dictionary<string, object> / List<object> / string / long / double / bool;
		// rootElement, when given, picks that key of the top object. Null when the text or type does not fit.
		public static T decode<T>(string json, string rootElement = null)
		{
			object value = decode(json);
			if (!string.IsNullOrEmpty(rootElement))
			{
				var dict = value as Dictionary<string, object>;
				value = dict != null && dict.ContainsKey(rootElement) ? dict[rootElement] : null;
			}
			return value is T ? (T)value : default(T);
		}

		public static object decode(string json)
		{
			if (json == null)
				return null;
			try
			{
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
					if (e.TryGetInt64(out l))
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
	}

	public static class Utils
	{
		// Logs an object, or each item of a list, on one Debug.Log line.
		public static void logObject(object obj)
		{
			var list = obj as IEnumerable;
			if (list != null && !(obj is string))
			{
				var sb = new StringBuilder("[");
				foreach (var item in list)
				{
					if (sb.Length > 1)
						sb.Append(", ");
					sb.Append(item == null ? "null" : item.ToString());
				}
				sb.Append(']');
				Debug.Log(sb.ToString());
			}
			else
			{
				Debug.Log(obj == null ? "null" : obj.ToString());
			}
		}
	}
}
