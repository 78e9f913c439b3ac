/*
 * Drives the Dungeon scene through the host's commands and checks room texts, choices, life,
 * items, the menu and the end of a quest. Each test first saves a player and a floor, either
 * directly or through Enter, whose room specs read "event:param:rand" or "monster:param:rand". It
 * then clicks, reloads or calls controller methods and asserts on the screen text and the saved
 * models.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DungeonTests : Fresh
{
	/// <summary>
	/// A button counts as enabled when its Button component is interactable.
	/// </summary>
	static bool Enabled(string button) => Object(button).GetComponent<Button>().interactable;

	[Fact]
	public void ExploringMovesThroughRoomsAndResumesWhereItStopped()
	{
		PlayerGetResponseModel explorer = Summon();
		// Saves a floor of 3 by 2 with six rooms, starting in room 3 and ending in room 0. Only
		// room 4 has a nonzero rand.
		FloorResponseModel.Save(FloorResponseModel.Parse(new JSONObject("{\"quest_id\":1,\"floor\":1,\"width\":3,\"height\":2,\"start\":3,\"goal\":0,\"rooms\":["
			+ "{\"event\":\"event\",\"param\":0,\"rand\":0},{\"event\":\"event\",\"param\":4,\"rand\":0},{\"event\":\"event\",\"param\":6,\"rand\":0},"
			+ "{\"event\":\"event\",\"param\":1,\"rand\":0},{\"event\":\"event\",\"param\":3,\"rand\":10},{\"event\":\"event\",\"param\":2,\"rand\":0}]}")));
		SceneRunner.Load("Dungeon");
		// Runs frames only until the hero's name is written. The assertions that follow therefore
		// see the intro partway through, with Select0 still disabled.
		while (!Object("Contents").GetComponent<Text>().text.Contains("</color>は")) {
			SceneRunner.Frame();
		}
		Assert.Equal("<color=#cff>" + explorer.playerName + "</color>は", Object("Contents").GetComponent<Text>().text);
		Assert.False(Enabled("Select0"));
		// After the wait, the whole intro and both directions are shown.
		string screen = Run("wait 0");
		Assert.Contains("Contents: <color=#cff>" + explorer.playerName + "</color>は洞窟に足をふみいれた。", screen);
		Assert.Contains("Select0: 【北へ】\nSelect1: 【東へ】", screen);
		Assert.True(Enabled("Select1"));
		Assert.Equal(0f, Object("Fade").GetComponent<Image>().color.a);

		int max = Hero.GetMaxLife();
		// The pit costs 3 life, and the fountain later restores it to the maximum.
		Assert.Contains("Contents: 床がぬけた！", Run("click Select1"));
		Assert.Equal(max - 3, Hero.GetLife());
		Assert.Contains("Hp: " + (max - 3), Run("click Select0"));
		Assert.Contains("Contents: 体に力がみなぎる！", Run("click Select0"));
		Assert.Equal(max, Hero.GetLife());

		// Loading Title while a dungeon is saved comes back to the Dungeon scene in the same room.
		Assert.Contains("Contents: 体に力がみなぎる！", Run("load Title"));
		Assert.Equal("Dungeon", SceneRunner.sceneName);

		Assert.Contains("Contents: 床がぬけた！", Run("click Select1"));
		// A fountain that has been used shows as dried up on the next visit.
		Assert.Contains("Contents: 泉はかれてしまった。", Run("click Select1"));
		Assert.Contains("Contents: 旅人がいる。", Run("click Select0"));
		Assert.Contains("Contents: 泉はかれてしまった。", Run("click Select1"));
		Assert.Contains("Contents: がらんとした部屋だ。", Run("click Select0"));
		Assert.Contains("Contents: 入口に戻ってきた。", Run("click Select1"));
		Assert.Contains("Contents: がらんとした部屋だ。", Run("click Select0"));
		Assert.Contains("Contents: がらんとした部屋だ。", Run("click Select2"));

		// A boot event that goes on to the next event leaves the choices to that event's reveal.
		Assert.Contains("Contents: 奥へつづく道だ。\nSelect0: 【戻る】", Enter(1, 1, 0, 0, "event:90:0"));
		// Deleting the floor model makes the reload run the boot event again, so its reveal can be
		// watched frame by frame.
		DungeonFloorModel.Delete();
		SceneRunner.Load("Dungeon");
		while (!Object("Contents").GetComponent<Text>().text.StartsWith("奥")) {
			SceneRunner.Frame();
		}
		Assert.False(Enabled("Select0"));
	}

	[Fact]
	public void ConditionsPickTheFirstEventThatHolds()
	{
		Player();
		Assert.Contains("Contents: せまい通路だ。", Enter(1, 2, 0, 1, "event:3:50", "event:2:0"));
		int life = Hero.GetLife(), max = Hero.GetMaxLife();
		// The chosen event raises both the maximum and the current life by 2.
		Assert.Contains("Contents: きれいな泉がわいている。", Run("click Select0"));
		Assert.Contains("Contents: 体に力がみなぎる！", Run("click Select1"));
		Assert.Equal(max + 2, Hero.GetMaxLife());
		Assert.Equal(life + 2, Hero.GetLife());

		Player();
		// The locked door offers only a way back, until a player built with Player(3) is shown the
		// key text. Opening the door uses up item 3, and the door stays open after a reload.
		Assert.Contains("Contents: 鍵のかかった扉がある。\nSelect0: 【戻る】", Enter(1, 1, 0, 0, "event:4:0"));
		Player(3);
		string screen = Enter(1, 1, 0, 0, "event:4:0");
		Assert.Contains("古びた鍵がはまりそうだ。", screen);
		Assert.Contains("Contents: 扉はひらいている。", Run("click Select0"));
		Assert.False(Hero.HaveItem(3));
		Assert.Contains("Contents: 扉はひらいている。", Run("load Title"));
	}

	[Fact]
	public void PickingUpItemsOpensTheOverlayThenResumes()
	{
		DungeonPlayerModel player = Player(0);
		// Fills the bag to two below its capacity, then adds item 2, leaving one slot free. With a
		// capacity of 5, that is three copies of item 0 plus item 2, so four items in all. The
		// first find fills the last slot and shows "Full", and the second find no longer fits.
		while (player.GetItems().Count < player.GetInventoryCount() - 2) {
			player.AddItem(0);
		}
		player.AddItem(2);
		player.SetEquipItem(player.GetItems()[0].id);
		DungeonPlayerModel.Save(player);
		string screen = Enter(1, 2, 0, 1, "event:5:0", "event:6:0");
		Assert.Contains("Equip: <items_2>", screen);
		Assert.DoesNotContain("Full:", screen);

		screen = Run("click Select0");
		Assert.Contains("ItemContents: \n    <color=#f80>＊ガサゴソ..＊</color>\n    \n    <color=#8f0>古びた鍵</color>をみつけた！\n    さびついている。", screen);
		Assert.Contains("ItemType: だいじなもの", screen);
		Assert.Contains("Contents: 宝箱がある！", screen);
		Assert.Contains("Full: いっぱい", screen);
		Assert.False(Enabled("MenuButton"));
		// While the item overlay is open, the menu is locked and EventObject has exactly one
		// child.
		Assert.Single(Object("EventObject").transform.Cast<Transform>());

		screen = Run("click ItemNext");
		Assert.Contains("Contents: 宝箱はからっぽになった。", screen);
		Assert.DoesNotContain("ItemContents", screen);
		Assert.True(Enabled("MenuButton"));

		Run("click Select1");
		screen = Run("click Select0");
		Assert.Contains("ItemContents: <color=#8f0>どうのつるぎ</color>みつけた！\n    \n    ..がアイテム袋はいっぱいだった。", screen);
		Assert.DoesNotContain("ガサゴソ", screen);
		Assert.Contains("Contents: 旅人は手をふって去っていった。", Run("click ItemNext"));
		// The bag ends exactly at its capacity.
		Assert.Equal(player.GetInventoryCount(), DungeonPlayerModel.Load().GetItems().Count);
	}

	[Fact]
	public void TheMenuUsesEquipsAndTrashesItemsAndRetires()
	{
		DungeonPlayerModel player = Explorer(2, 0, 3, 2, 4, 1);
		// Starting at 3 life, using the medicine brings Hp to 9 and raises MaxHp by 1, and the
		// used item leaves the bag.
		player.SetLife(3);
		DungeonPlayerModel.Save(player);
		Enter(1, 1, 0, 0, "event:0:0");
		int max = Hero.GetMaxLife();
		Assert.Contains("InventoryList: 0：ふしぎな薬【消費】\n    1：古文書【読み物】\n    2：どうのつるぎ【武器】\n    3：古びた鍵【だいじなもの】\n    4：ただの石【その他】",
			Run("click MenuButton"));

		string screen = Run("UIInventoryController.OnUse 0");
		Assert.Contains("CommonContents: <color=#cff>テスト</color>は<color=#8f0>ふしぎな薬</color>をつかった。\n    HPが", screen);
		Assert.Contains("Hp: 9\nMaxHp: " + (max + 1), screen);
		Assert.Equal(4, DungeonPlayerModel.Load().GetItems().Count);
		Run("click CommonClose");
		// With the medicine gone, index 0 is now the old text, so the same call reads it.
		Assert.Contains("を読んだ。\n    \n    「泉の水は　力をあたえる」", Run("UIInventoryController.OnUse 0"));
		Run("click CommonClose");

		string bare = Run("click InventoryLeft");
		Assert.Contains("DetailAttacks: 1：", bare);
		// Equipping index 1 changes the detail view. Calling OnEquip 1 a second time takes the
		// weapon off again.
		screen = Run("UIInventoryController.OnEquip 1");
		Assert.Contains("1：どうのつるぎ【武器】（装備中）", screen);
		Assert.Contains("Equip: <items_2>", screen);
		Assert.NotNull(DungeonPlayerModel.Load().GetEquipUserItem());
		Assert.NotEqual(bare, Run("click InventoryLeft"));
		Assert.DoesNotContain("Equip: <items_2>", Run("UIInventoryController.OnEquip 1"));
		Assert.Null(DungeonPlayerModel.Load().GetEquipUserItem());

		// After OnTrash 2, the key is still at index 2, so that call removed nothing. Trashing
		// index 3 removes the stone, which leaves three items.
		Assert.Contains("2：古びた鍵", Run("UIInventoryController.OnTrash 2"));
		Assert.DoesNotContain("ただの石", Run("UIInventoryController.OnTrash 3"));
		Assert.Equal(3, DungeonPlayerModel.Load().GetItems().Count);

		Run("click InventoryRight");
		// Retiring fails the quest and deletes the saved floor.
		screen = Run("click Retire");
		Assert.Contains("ClearTitle: ＊クエスト失敗＊", screen);
		Assert.Null(DungeonFloorModel.Load());
	}

	[Fact]
	public void QuestEndReportsTheRunAndGoesOn()
	{
		DungeonPlayerModel player = Player(0, 1);
		player.AddMonster(1);
		DungeonPlayerModel.Save(player);
		Enter(1, 1, 0, 0, "event:9:0");
		DungeonFloorModel floor = Find<DungeonController>().dungeonFloor;
		// Turning on two switches earns the event bonus checked below.
		floor.SwitchOn("a");
		floor.SwitchOn("b");
		string screen = Run("click Select0");
		Assert.Contains("ClearTitle: ＊クエストクリア＊", screen);
		// The bonuses are twice the hero's life, plus 20, 20 and 10, and the gold adds up to the
		// same total. For example, 10 life gives 20 + 50 = 70.
		Assert.Contains("HPボーナス：" + player.GetLife() * 2 + "\n    アイテムボーナス：20\n    モンスターボーナス：20\n    イベントボーナス：10", screen);
		Assert.Null(DungeonPlayerModel.Load());
		Assert.Null(PlayerGetResponseModel.Load());
		Assert.Equal(player.GetLife() * 2 + 50, UserPlayerResponseModel.Load().gold);
		Assert.StartsWith("[Castle]", Run("click ClearNext"));
		Assert.Equal(1, CastleController.story);

		Player();
		// In quest 3 the failing choice leads back to Town instead of Castle.
		Enter(3, 1, 0, 0, "event:10:0");
		Assert.Contains("ClearTitle: ＊クエスト失敗＊", Run("click Select1"));
		Assert.StartsWith("[Town]", Run("click ClearNext"));

		Player();
		Enter(1, 1, 0, 0, "event:8:0");
		Assert.Contains("Contents: <color=#cff>", Run("click Select0"));
		// Event 8 moves the floor number to 2, and the room the hero is in has param 1.
		Assert.Equal(2, FloorResponseModel.Load().floor);
		Assert.Equal(1, Find<DungeonController>().dungeonFloor.GetCurrentRoomModel().param);

		Player();
		Enter(99, 1, 0, 0, "event:9:0");
		// With quest id 99, the end call shows an error, and both saved models are kept.
		Assert.Contains("ErrorTitle: ＊エラー＊", Run("click Select0"));
		Assert.NotNull(DungeonFloorModel.Load());
		Assert.NotNull(DungeonPlayerModel.Load());
	}

	[Fact]
	public void DebugDungeonBuildsItsRoomFromTheInspector()
	{
		Player(0, 0, 0);
		// Registers a debug scene built from its arguments: room 7, rand 15, items 2 and 3, and Hp
		// 4. The hero's items are expected back in the order 3, 2.
		SceneRunner.Register("DebugDungeon7", Scenes.DebugDungeon(7, 15, new System.Collections.Generic.List<int> { 2, 3 }, 4));
		string screen = Run("load DebugDungeon7");
		Assert.Contains("Hp: 4", screen);
		Assert.Contains("Contents: ゴブリンがあらわれた！\nSelect0: 【たたかう】\nSelect1: 【いしをなげる】", screen);
		Assert.Equal(new[] { 3, 2 }, Hero.GetItems().Select(i => i.itemId));
		Assert.Equal(15, Find<DungeonController>().dungeonFloor.GetCurrentRoomModel().rand);
	}

	[Fact]
	public void TheBagHoldsTwoPlusTechnicalUpToTwelve()
	{
		DungeonPlayerModel player = new DungeonPlayerModel();
		player.Init(CharacterObject.CreateMonster(2));
		// The bag holds 5 items for monster 2 and 12 for monster 4.
		Assert.Equal(5, player.GetInventoryCount());
		player.Init(CharacterObject.CreateMonster(4));
		Assert.Equal(12, player.GetInventoryCount());
	}
}
