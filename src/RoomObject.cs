/*
 * Loads room assets from Resources and returns copies, so callers can change them without touching
 * the asset. Create picks the room by id from Scenario/tmp and uses room 0 when that id has no
 * asset. CreateMonster and CreateItem load fixed monster and item rooms.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomObject : ScriptableObject
{
	public string roomPrefab;
	public List<ScenarioModel> events = new List<ScenarioModel>();
	
	public static RoomObject Create(int roomId)
	{
		RoomObject room = Resources.Load<RoomObject>("Scenario/tmp/" + roomId);
		if (room == null) {
			room = Resources.Load<RoomObject>("Scenario/tmp/0");
		}
		return GameObject.Instantiate(room);
	}
	
	public static RoomObject CreateMonster() {
		RoomObject room = Resources.Load<RoomObject>("Scenario/_monster");
		return GameObject.Instantiate(room);
	}
	
	public static RoomObject CreateItem() {
		RoomObject room = Resources.Load<RoomObject>("Scenario/_item");
		return GameObject.Instantiate(room);
	}
}
