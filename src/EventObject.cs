/*
 * Parses event text of the form type=param, with entries separated by commas, into typed events
 * used by scenarios and choices.
 */
using UnityEngine;

[System.Serializable]
public class EventObject {
	public EventType type;
	public string param;

	/// <summary>
	/// The param is the text between the first and any second '=': "move=3" gives Move with param
	/// "3", while a bare "get_item" leaves param null.
	/// </summary>
	public static EventObject Create(string contents)
	{
		EventObject ret = new EventObject();
		string[] tmp = contents.Split('=');
		ret.type = ToType(tmp[0]);
		if (1 < tmp.Length) {
			ret.param = tmp[1];
		}
		return ret;
	}

	public static System.Collections.Generic.List<EventObject> CreateList(string contents) {
		System.Collections.Generic.List<EventObject> ret = new System.Collections.Generic.List<EventObject>();
		// Blank or whitespace-only input returns an empty list instead of one event parsed from
		// empty text.
		if (contents.Trim() == string.Empty) { 
			return ret; 
		}
		// Entries are not trimmed, so a space after a comma reaches ToType as part of the name.
		string[] events = contents.Split(',');
		foreach(string event_ in events) {
			ret.Add(Create(event_));
		}
		return ret;
	}

	/// <summary>
	/// Matching ignores case. Any name not listed, including an empty one, returns QuestClear.
	/// </summary>
	public static EventType ToType(string type) {
		type = type.ToLower();
		if (type == "move") {
			return EventType.Move;
		}
		if (type == "damage" || type == "damage_hp") {
			return EventType.DamageHp;
		}
		if (type == "heal" || type == "heal_hp") {
			return EventType.HealHp;
		}
		if (type == "maxhp" || type == "max_hp") {
			return EventType.MaxHp;
		}
		if (type == "use_item" || type == "useitem") {
			return EventType.UseItem;
		}
		if (type == "get_item" || type == "getitem") {
			return EventType.GetItem;
		}
		if (type == "switch" || type == "switchon" || type == "switch_on") {
			return EventType.SwitchOn;
		}
		if (type == "switchoff" || type == "switch_off") {
			return EventType.SwitchOff;
		}
		if (type == "battle" || type == "monster") {
			return EventType.Battle;
		}
		if (type == "done" || type == "reach") {
			return EventType.Done;
		}
		if (type == "next") {
			return EventType.Next;
		}
		if (type == "get_item2" || type == "getitem2") {
			return EventType.GetItemImmediate;
		}
		if (type == "floor" || type == "next_floor") {
			return EventType.NextFloor;
		}
		if (type == "jump") {
			return EventType.Jump;
		}
		if (type == "not_clear") {
			return EventType.QuestNotClear;
		}
		return EventType.QuestClear;
	}
}
