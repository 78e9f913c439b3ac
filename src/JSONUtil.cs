/*
 * Reads typed fields from JSONObject values and converts lists of bools, ints and strings to and
 * from JSON arrays. The Get helpers return a fallback (empty string, 0 or false) when the key is
 * absent, so the model classes can read optional fields without checks. Each Parse list method and
 * its To array counterpart keep element order.
 */
using System.Collections.Generic;

public class JSONUtil
{
	public static string GetString(JSONObject target, string key)
	{
		if (!target.HasField(key)){
			return string.Empty;
		}
		return target.GetField(key).str;
	}

	public static int GetInt(JSONObject target, string key)
	{
		if (!target.HasField(key)){
			return 0;
		}
		// The cast drops any fraction: 2.9 becomes 2.
		return (int)target.GetField(key).n;
	}

	public static bool GetBool(JSONObject target, string key)
	{
		if (!target.HasField(key)){
			return false;
		}
		return target.GetField(key).b;
	}

	public static JSONObject ToBoolArray(List<bool> models)
	{
		// The array is sized from Count and filled in enumeration order through i.
		JSONObject[] jsonObjs = new JSONObject[models.Count];
		int i = 0;
		foreach (bool m in models)
		{
			jsonObjs[i] = new JSONObject(m);
			i++;
		}
		return new JSONObject(jsonObjs);
	}

	public static List<bool> ParseBoolList(JSONObject json)
	{
		List<bool> ls = new List<bool>();
		// json must be an array; each element's b value is added in order.
		List<JSONObject> jsons = json.list;
		foreach (JSONObject j in jsons) {
			ls.Add(j.b);
		}
		return ls;
	}

	public static List<int> ParseIntList(JSONObject json)
	{
		List<int> ls = new List<int>();
		List<JSONObject> jsons = json.list;
		foreach (JSONObject j in jsons) {
			ls.Add( (int)j.n );
		}
		return ls;
	}

	public static JSONObject ToIntArray(List<int> models)
	{
		JSONObject[] jsonObjs = new JSONObject[models.Count];
		int i = 0;
		foreach (int m in models)
		{
			jsonObjs[i] = new JSONObject(m);
			i++;
		}
		return new JSONObject(jsonObjs);
	}

	public static List<string> ParseStringList(JSONObject json)
	{
		List<string> ls = new List<string>();
		List<JSONObject> jsons = json.list;
		foreach (JSONObject j in jsons) {
			ls.Add(j.str);
		}
		return ls;
	}

	public static JSONObject ToStringArray(List<string> models)
	{
		JSONObject[] jsonObjs = new JSONObject[models.Count];
		int i = 0;
		foreach (string m in models)
		{
			jsonObjs[i] = new JSONObject(m);
			i++;
		}
		return new JSONObject(jsonObjs);
	}
}
