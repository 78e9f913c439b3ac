/*
 * Dungeon controller for testing that replaces the normal Awake. It builds the player from saved
 * data and creates a floor from the floorMock JSON, with {$param} and {$rand} replaced by eventId
 * and rand. It then resets the inventory to the configured items and can set HP before UpdateHp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugDungeonController : DungeonController
{
	[SerializeField]
	private int eventId;
	[SerializeField]
	private int rand = 0;
	[SerializeField]
	private List<int> items;
	[SerializeField]
	private int targetHp = 0;
	[SerializeField, TextArea(12,12)]
	private string floorMock;

	new void Awake()
	{
		player = CharacterObject.Create(PlayerGetResponseModel.Load());
		dungeonPlayer = DungeonPlayerModel.Load();
		if (dungeonPlayer == null) {
			dungeonPlayer = new DungeonPlayerModel();
			dungeonPlayer.Init(player);
		}
		string json = floorMock;
		json = json.Replace("{$param}", eventId.ToString());
		json = json.Replace("{$rand}", rand.ToString());

		dungeonFloor = new DungeonFloorModel();
		dungeonFloor.Init(FloorResponseModel.Parse(new JSONObject(json)), true);

		// 初期化
		for(int i=0; i<12; i++) {
			// Removes the item at index 0 twelve times to empty the inventory before adding the
			// test items.
			dungeonPlayer.RemoveItemAt(0);
		}
		// アイテムを入力
		foreach(int itemId in items) {
			dungeonPlayer.AddItem(itemId);
		}
		// A targetHp of 0 or less keeps the saved life.
		if (0 < targetHp) {
			dungeonPlayer.SetLife(targetHp);
		}
		UpdateHp();
	}

	void Start()
	{
		base.Start();
	}

	void Update()
	{
	}
}
