/*
 * One scenario step built from a row of string values keyed by column name. Its choices,
 * conditions and boot events are parsed from comma-separated event and condition text.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScenarioModel
{
	public string eventPrefab;
	public int eventParam;
	[TextArea(3, 10)]
	public string contents;
	public List<RoomEventCondition> conditions = new List<RoomEventCondition> ();
	public List<EventObject> bootEvents = new List<EventObject>();
	public List<SelectObject> selects = new List<SelectObject>();

	public static ScenarioModel Create(Dictionary<string, string> values)
	{
		ScenarioModel ret = new ScenarioModel();
		// Each "[br] ", including its trailing space, becomes a newline.
		ret.contents = values["contents"].Replace("[br] ", "\n");

		string[] selectFields = new string[]{"select1", "select2", "select3"};
		string[] selectLabelFields = new string[]{"select1_label", "select2_label", "select3_label"};
		for (int i=0; i<selectFields.Length; i++) {
			// Builds up to three choices and skips any whose event text is empty. All six select
			// and label keys must exist in values, or the dictionary indexer throws.
			if (values[selectFields[i]] != string.Empty) {
				ret.selects.Add(SelectObject.Create(values[selectLabelFields[i]], values[selectFields[i]]));
			}
		}

		ret.eventPrefab = values["event_type"];
		ret.eventParam = Converter.ToInt(values["event_param"]);
		ret.conditions = RoomEventCondition.CreateList(values["condition"]);
		ret.bootEvents = EventObject.CreateList(values["boot"]);
		return ret;
	}
}
