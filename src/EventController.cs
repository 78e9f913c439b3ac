/*
 * Loads event prefabs from Resources under "Prefabs/Event/"; a missing one falls back to the
 * "None" prefab, or null if that is missing too.
 */
using UnityEngine;

public class EventController : MonoBehaviour
{
	public static EventController Load(string path)
	{
		EventController obj = Resources.Load<EventController>("Prefabs/Event/" + path);
		if (obj == null) {
			Debug.Log("failed load:" + path);
			EventController fallback = Resources.Load<EventController>("Prefabs/Event/None");
			return fallback != null ? Instantiate<EventController>(fallback) : null;
		}
		return Instantiate<EventController>(obj);
	}

	/// <summary>
	/// The base ignores the param; subclasses override it.
	/// </summary>
	public virtual void SetParam(int param)
	{
	}
}
