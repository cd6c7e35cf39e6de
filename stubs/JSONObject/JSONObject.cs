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

	// The same escaping as the System.Net.Json builder (one writer in this stand-in assembly).
	static void WriteString(StringBuilder sb, string s)
	{
		System.Net.Json.JsonObject.WriteString(sb, s);
	}
}
