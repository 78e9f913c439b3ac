/*
 * Story asset made of an event prefab and text pages, loaded by number from Resources/Story; Load
 * returns null when no asset has that number.
 */
using UnityEngine;

public class StoryObject : ScriptableObject {
	public GameObject eventObject;
	[TextArea(8, 8)]
	public string[] story;

	public static StoryObject Load(int index) {
		return Resources.Load<StoryObject>("Story/" + index);
	}
}
