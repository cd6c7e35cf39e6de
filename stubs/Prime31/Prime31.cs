// Stand-in for the Prime31 plugin utilities (Prime31.Json, Prime31.Utils): plain JSON decoding and logging.
using System.Collections;
using System.Collections.Generic;
using System.Text;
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

		// The same conversion as the Facebook SDK's MiniJSON (one converter in this stand-in assembly).
		public static object decode(string json)
		{
			return Facebook.MiniJSON.Json.Deserialize(json);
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
