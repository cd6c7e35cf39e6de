// Stand-in for the JSONObject library (Unity Asset Store "JSONObject"): a small JSON builder whose Print/ToString
// give valid JSON text.
using System.Collections.Generic;
using System.Text;

public class JSONObject
{
	public enum Type
	{
		NULL,
		STRING,
		OBJECT,
	}

	public Type type = Type.NULL;
	public List<string> keys = new List<string>();
	public List<JSONObject> list = new List<JSONObject>();
	public string str;

	public JSONObject(Type t)
	{
		type = t;
	}

	public void AddField(string name, string val)
	{
		var field = new JSONObject(val == null ? Type.NULL : Type.STRING);
		field.str = val;
		type = Type.OBJECT;
		keys.Add(name);
		list.Add(field);
	}

	public string Print(bool pretty = false)
	{
		var sb = new StringBuilder();
		Write(sb, pretty, 0);
		return sb.ToString();
	}

	public override string ToString()
	{
		return Print();
	}

	void Write(StringBuilder sb, bool pretty, int depth)
	{
		switch (type)
		{
			case Type.STRING:
				WriteString(sb, str);
				break;
			case Type.OBJECT:
				sb.Append('{');
				for (int i = 0; i < list.Count; ++i)
				{
					if (i > 0)
						sb.Append(',');
					if (pretty)
						sb.Append('\n').Append('\t', depth + 1);
					WriteString(sb, keys[i]);
					sb.Append(pretty ? " : " : ":");
					list[i].Write(sb, pretty, depth + 1);
				}
				if (pretty && list.Count > 0)
					sb.Append('\n').Append('\t', depth);
				sb.Append('}');
				break;
			default:
				sb.Append("null");
				break;
		}
	}

	static void WriteString(StringBuilder sb, string s)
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
}
