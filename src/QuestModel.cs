/*
 * Stores one quest's descriptive data as a ScriptableObject asset, with no behavior of its own.
 */
using UnityEngine;

public class QuestModel : ScriptableObject {

	public string name;
	public QuestType type;
	public string thumbnail;
	public int floor;
	public int achievement;
	
}
