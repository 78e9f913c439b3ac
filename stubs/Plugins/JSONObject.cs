// Stand-in for the JSONObject plugin: a tree of JSON values whose parsing is handed to System.Text.Json.
// A string keeps the text between its quotes as written, escapes included, as the plugin does.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class JSONObject
{
	enum Kind { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	Kind kind;
	/// <summary>
	/// The keys stay private here, whereas the plugin's JSONObject exposes them as a public list.
	/// </summary>
	readonly List<string> keys = new List<string>();
	public List<JSONObject> list = new List<JSONObject>();
	public string str;
	public float n;
	public long i;
	public bool b;

	public JSONObject()
	{
		kind = Kind.OBJECT;
	}

	public JSONObject(bool b)
	{
		kind = Kind.BOOL;
		this.b = b;
	}

	public JSONObject(int i)
	{
		kind = Kind.NUMBER;
		this.i = i;
		n = i;
	}

	public JSONObject(JSONObject[] objs)
	{
		kind = Kind.ARRAY;
		list.AddRange(objs);
	}

	/// <summary>Parses text; text that is not JSON becomes a string value.</summary>
	public JSONObject(string text)
	{
		try {
			using (JsonDocument json = JsonDocument.Parse(text)) {
				read(json.RootElement);
			}
		} catch (JsonException) {
			kind = Kind.STRING;
			str = text;
		}
	}

	JSONObject(JsonElement json)
	{
		read(json);
	}

	void read(JsonElement json)
	{
		switch (json.ValueKind) {
		case JsonValueKind.Object:
			kind = Kind.OBJECT;
			foreach (JsonProperty p in json.EnumerateObject()) {
				keys.Add(p.Name);
				list.Add(new JSONObject(p.Value));
			}
			break;
		case JsonValueKind.Array:
			kind = Kind.ARRAY;
			foreach (JsonElement e in json.EnumerateArray()) {
				list.Add(new JSONObject(e));
			}
			break;
		case JsonValueKind.String:
			kind = Kind.STRING;
			string raw = json.GetRawText();
			str = raw.Substring(1, raw.Length - 2);
			break;
		case JsonValueKind.Number:
			kind = Kind.NUMBER;
			n = (float)json.GetDouble();
			i = json.TryGetInt64(out long whole) ? whole : (long)json.GetDouble();
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			kind = Kind.BOOL;
			b = json.GetBoolean();
			break;
		default:
			kind = Kind.NULL;
			break;
		}
	}

	/// <summary>The value under name, or null when there is none.</summary>
	public JSONObject GetField(string name)
	{
		int index = keys.IndexOf(name);
		return index < 0 ? null : list[index];
	}

	public bool HasField(string name)
	{
		return keys.Contains(name);
	}

	public void AddField(string name, JSONObject obj)
	{
		kind = Kind.OBJECT;
		keys.Add(name);
		list.Add(obj);
	}

	public void AddField(string name, int val)
	{
		AddField(name, new JSONObject(val));
	}

	public void AddField(string name, string val)
	{
		AddField(name, new JSONObject { kind = Kind.STRING, str = val });
	}

	/// <summary>Compact JSON.</summary>
	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		write(builder);
		return builder.ToString();
	}

	void write(StringBuilder builder)
	{
		switch (kind) {
		case Kind.STRING:
			builder.Append('"').Append(str).Append('"');
			break;
		case Kind.NUMBER:
			builder.Append(n == i ? i.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture));
			break;
		case Kind.BOOL:
			builder.Append(b ? "true" : "false");
			break;
		case Kind.NULL:
			builder.Append("null");
			break;
		default:
			builder.Append(kind == Kind.ARRAY ? '[' : '{');
			for (int index = 0; index < list.Count; index++) {
				if (0 < index) {
					builder.Append(',');
				}
				if (kind == Kind.OBJECT) {
					builder.Append('"').Append(keys[index]).Append("\":");
				}
				list[index].write(builder);
			}
			builder.Append(kind == Kind.ARRAY ? ']' : '}');
			break;
		}
	}
}
