/*
 * A labelled choice whose events are parsed from comma-separated event text; blank text gives no
 * events.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SelectObject {
	public string label;
	public List<EventObject> events = new List<EventObject>();

	public static SelectObject Create(string label, string contents)
	{
		return new SelectObject() { label = label, events = EventObject.CreateList(contents) };
	}
}
