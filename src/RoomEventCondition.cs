/*
 * Parses room conditions written as key=arg, separated by commas, into a condition type and a
 * trimmed, lowercased argument. Each entry's key is trimmed and lowercased before matching, so
 * spacing and case do not matter.
 */
using System.Collections.Generic;

[System.Serializable]
public class RoomEventCondition
{
	public enum Type {
		NONE = 0,
		RANDOM = 1,
		HAVE_ITEM = 2,
		EQUIP = 3,
		SWITCH_ON = 4,
		SWITCH_OFF = 5,
		SCENARIO = 6,
		DONE = 7,
	}
	public Type type;
	public string arg;

	public static RoomEventCondition Create(string param)
	{
		RoomEventCondition ret = new RoomEventCondition();
		// For example, " Switch_On = Door " gives SWITCH_ON with arg "door"; any text after a
		// second '=' is dropped.
		string[] tmp = param.Split('=');
		ret.type = ToType(tmp[0]);
		if (1 < tmp.Length) {
			ret.arg = tmp[1].Trim().ToLower();
		}
		return ret;
	}

	public static List<RoomEventCondition> CreateList(string param) {
		List<RoomEventCondition> ret = new List<RoomEventCondition>();
		// Blank input gives an empty list, which is also what ScenarioModel stores for a scenario
		// with no conditions.
		if (param.Trim() == string.Empty) { return ret; }
		string[] conditions = param.Split(',');
		foreach(string condition in conditions) {
			ret.Add(Create(condition));
		}
		return ret;
	}

	/// <summary>
	/// Keys not listed map to NONE, so a misspelt condition still produces an entry, of type NONE.
	/// </summary>
	public static Type ToType(string key) {
		key = key.Trim().ToLower();
		if (key == "rand" || key == "random") {
			return Type.RANDOM;
		}
		if (key == "have_item" || key == "haveitem") {
			return Type.HAVE_ITEM;
		}
		if (key == "equip") {
			return Type.EQUIP;
		}
		if (key == "switch_on" || key == "switch") {
			return Type.SWITCH_ON;
		}
		if (key == "switch_off") {
			return Type.SWITCH_OFF;
		}
		if (key == "scenario") {
			return Type.SCENARIO;
		}
		if (key == "done") {
			return Type.DONE;
		}
		return Type.NONE;
	}
}
