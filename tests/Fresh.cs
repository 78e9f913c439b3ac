using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty save folder of its own process, with the host's scenes and the
/// game server stand-in, and runs commands as the host takes them from a player.
/// </summary>
public abstract class Fresh
{
	protected static readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

	protected Fresh()
	{
		if (Directory.Exists(dataPath)) {
			Directory.Delete(dataPath, true);
		}
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
		Host.Start();
		SceneRunner.errors.Clear();
		SceneRunner.quit = false;
		CastleController.story = 0;
	}

	/// <summary>A host command; the game's code must not have thrown.</summary>
	protected static string Run(string command)
	{
		string screen = Host.Execute(command);
		Assert.Empty(SceneRunner.errors);
		return screen;
	}

	/// <summary>What the game's Debug.Log writes while a command runs.</summary>
	protected static string Logged(string command)
	{
		StringWriter log = new StringWriter();
		TextWriter stderr = Console.Error;
		Console.SetError(log);
		try {
			Run(command);
		} finally {
			Console.SetError(stderr);
		}
		return log.ToString();
	}

	/// <summary>The first component of type T in the scene, active or not.</summary>
	protected static T Find<T>()
	{
		return SceneRunner.Objects.SelectMany(o => o.GetComponents<T>()).FirstOrDefault();
	}

	protected static GameObject Object(string name)
	{
		return SceneRunner.Objects.First(o => o.name == name);
	}

	protected static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
	}

	/// <summary>A new guest account, registered from the title screen as the terms dialog does.</summary>
	protected static AccountModel Register()
	{
		Run("load Title");
		Run("TitleController.OnUserRegister");
		return AccountModel.Load();
	}

	/// <summary>A new account with an explorer summoned at full stamina, back in the town.</summary>
	protected static PlayerGetResponseModel Summon()
	{
		DungeonFloorModel.Delete();
		Register();
		Run("load Town");
		Run("click SummonButton");
		Run("load Town");
		return PlayerGetResponseModel.Load();
	}

	/// <summary>A summoned explorer's new dungeon run holding items, saved as the dungeon saves it.</summary>
	protected static DungeonPlayerModel Player(params int[] items)
	{
		Summon();
		return Bag(items);
	}

	/// <summary>A new account whose explorer is of the class given, with a new dungeon run holding items.</summary>
	protected static DungeonPlayerModel Explorer(int classId, params int[] items)
	{
		DungeonFloorModel.Delete();
		Register();
		PlayerGetResponseModel.Save(PlayerGetResponseModel.Parse(new JSONObject("{\"name_jp\":\"テスト\",\"class_id\":" + classId
			+ ",\"class_jp\":\"\",\"class_thumbnail\":1,\"personality_id\":1,\"personality_jp\":\"\",\"rarity_id\":1,\"rarity_jp\":\"\",\"rand\":0}")));
		return Bag(items);
	}

	static DungeonPlayerModel Bag(int[] items)
	{
		DungeonPlayerModel player = new DungeonPlayerModel();
		player.Init(CharacterObject.Create(PlayerGetResponseModel.Load()));
		foreach (int item in items) {
			player.AddItem(item);
		}
		DungeonPlayerModel.Save(player);
		return player;
	}

	/// <summary>Saves floor 1 of a quest, its rooms ("type:param:rand", row by row) as dungeon.start gives it, and enters it.</summary>
	protected static string Enter(int quest, int width, int start, int goal, params string[] rooms)
	{
		DungeonFloorModel.Delete();
		string json = string.Join(",", rooms.Select(r => r.Split(':')).Select(r => "{\"event\":\"" + r[0] + "\",\"param\":" + r[1] + ",\"rand\":" + r[2] + "}"));
		FloorResponseModel.Save(FloorResponseModel.Parse(new JSONObject("{\"quest_id\":" + quest + ",\"floor\":1,\"width\":" + width + ",\"height\":" + rooms.Length / width
			+ ",\"start\":" + start + ",\"goal\":" + goal + ",\"rooms\":[" + json + "]}")));
		return Run("load Dungeon");
	}

	protected static DungeonPlayerModel Hero => Find<DungeonController>().dungeonPlayer;
}
