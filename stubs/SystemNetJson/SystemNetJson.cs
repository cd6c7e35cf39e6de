// Stand-in for the System.Net.Json library (JsonObjectCollection, JsonStringValue): a small JSON builder whose
// ToString gives valid JSON text.
using System.Collections.Generic;
using System.Text;

namespace System.Net.Json
{
	public abstract class JsonObject
	{
		protected JsonObject(string name)
		{
			Name = name;
		}

		public string Name { get; set; }

		internal abstract void WriteValue(StringBuilder sb);

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (var c in s ?? string.Empty)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < 32)
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			if (!string.IsNullOrEmpty(Name))
			{
				WriteString(sb, Name);
				sb.Append(':');
			}
			WriteValue(sb);
			return sb.ToString();
		}
	}

	public class JsonStringValue : JsonObject
	{
		public JsonStringValue(string name, string value) : base(name)
		{
			Value = value;
		}

		public string Value { get; set; }

		internal override void WriteValue(StringBuilder sb)
		{
			if (Value == null)
				sb.Append("null");
			else
				WriteString(sb, Value);
		}
	}

	public class JsonObjectCollection : JsonObject
	{
		readonly List<JsonObject> items_ = new List<JsonObject>();

		public JsonObjectCollection() : base(null)
		{
		}

		public void Add(JsonObject item)
		{
			items_.Add(item);
		}

		internal override void WriteValue(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < items_.Count; ++i)
			{
				if (i > 0)
					sb.Append(',');
				WriteString(sb, items_[i].Name ?? string.Empty);
				sb.Append(':');
				items_[i].WriteValue(sb);
			}
			sb.Append('}');
		}
	}
}
