/*
 * Saves each model through its own Save, loads it back and compares the JSON. It then scans every
 * file in the test's data folder to check that known plain text does not appear. It also checks
 * that CryptUtil round-trips a long multi-byte text.
 */
using System.IO;
using Xunit;

public class LocalSaveTests : Fresh
{
	/// <summary>
	/// A 2×2 floor whose four rooms are listed row by row, starting in room 2 with the goal in room
	/// 1. It is parsed on every call, so the saved floor and the expected floor are separate
	/// objects.
	/// </summary>
	static FloorResponseModel floor()
	{
		return FloorResponseModel.Parse(new JSONObject("{\"quest_id\":2,\"floor\":1,\"width\":2,\"height\":2,\"start\":2,\"goal\":1,\"rooms\":["
			+ "{\"event\":\"event\",\"param\":1,\"rand\":10},{\"event\":\"monster\",\"param\":3,\"rand\":20},"
			+ "{\"event\":\"item\",\"param\":4,\"rand\":30},{\"event\":\"event\",\"param\":2,\"rand\":99}]}"));
	}

	static void assertEncrypted(string text)
	{
		// Reads every file as text, so plain text leaking into any single save fails the check.
		foreach (string file in Directory.GetFiles(dataPath)) {
			Assert.DoesNotContain(text, File.ReadAllText(file));
		}
	}

	[Fact]
	public void EverySaveIsEncryptedAndReadsBackEqual()
	{
		AccountModel.Save(AccountModel.Create(12, "abc23def"));
		Assert.Equal("{\"player_id\":12,\"password\":\"abc23def\"}", AccountModel.Load().ToJson());

		PlayerGetResponseModel explorer = PlayerGetResponseModel.Parse(new JSONObject("{\"name_jp\":\"アラン\",\"class_id\":2,\"class_jp\":\"盗賊\","
			+ "\"class_thumbnail\":5,\"personality_id\":1,\"personality_jp\":\"まじめ\",\"rarity_id\":7,\"rarity_jp\":\"レア\",\"rand\":3}"));
		PlayerGetResponseModel.Save(explorer);
		Assert.Equal(explorer.ToJson(), PlayerGetResponseModel.Load().ToJson());

		FloorResponseModel.Save(floor());
		Assert.Equal(floor().ToJson(), FloorResponseModel.Load().ToJson());

		DungeonPlayerModel player = new DungeonPlayerModel();
		player.SetMaxLife(20);
		player.SetLife(13);
		player.AddItem(4);
		player.AddItem(2);
		player.SetEquipItem(2);
		player.AddMonster(3);
		DungeonPlayerModel.Save(player);
		Assert.Equal(player.ToJson(), DungeonPlayerModel.Load().ToJson());

		DungeonFloorModel dungeon = new DungeonFloorModel();
		dungeon.Init(floor(), true);
		dungeon.Move(Direction.East);
		dungeon.SetIsReachRoom(true);
		dungeon.SetSection(2);
		dungeon.SwitchOn("door");
		DungeonFloorModel.Save(dungeon);
		Assert.Equal(dungeon.ToJson(), DungeonFloorModel.Load().ToJson());

		// Each string comes from a different save: the password, the explorer name, a floor key, a
		// dungeon player key and a switch name.
		assertEncrypted("abc23def");
		assertEncrypted("アラン");
		assertEncrypted("rooms");
		assertEncrypted("max_life");
		assertEncrypted("door");
	}

	[Fact]
	public void DecryptTakesEveryByteOfALongText()
	{
		// 500 multi-byte characters followed by an ASCII tail, so the result only matches if the
		// final bytes survive decryption.
		string text = new string('あ', 500) + "end";
		Assert.Equal(text, CryptUtil.Decrypt(CryptUtil.Encrypt(text)));
	}
}
