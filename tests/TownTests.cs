/*
 * Covers the castle story, the town screen, summoning, the quest list, news, the status view and
 * the message ticker, mostly through host commands on a registered account.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TownTests : Fresh
{
	[Fact]
	public void StoryTypesEachPageThenFadesToTown()
	{
		// story is static and Fresh resets it to 0, so it is set here to make the castle show
		// story 1.
		CastleController.story = 1;
		Run("load Castle");
		StoryObject story = StoryObject.Load(1);
		Assert.Equal(story.story[0], Find<Text>().text);
		Assert.True(Object("NextButton").GetComponent<Button>().interactable);

		// OnNext disables NextButton while the page types out. The loop then records the text and
		// Time.time after each frame until the button is enabled again.
		Find<CastleController>().OnNext();
		Assert.False(Object("NextButton").GetComponent<Button>().interactable);
		List<string> shown = new List<string>();
		List<float> times = new List<float>();
		while (!Object("NextButton").GetComponent<Button>().interactable) {
			SceneRunner.Frame();
			shown.Add(Find<Text>().text);
			times.Add(Time.time);
		}
		Assert.Equal(story.story[1], shown.Last());
		// Once complete tags are removed, no "<" may remain, so no half-typed tag is ever shown.
		Assert.All(shown, text => Assert.DoesNotContain("<", Regex.Replace(text, "<[^>]*>", "")));
		Assert.Contains(shown, text => text.EndsWith("</color>") && !text.EndsWith("石碑</color>"));
		// The pause between the two marked characters must be at least 3 × 0.15 s, while the other
		// pair must appear less than 0.1 s apart.
		float slow = times[shown.FindIndex(t => t.Contains("巣＊"))] - times[shown.FindIndex(t => t.Contains("魔"))];
		float fast = times[shown.FindIndex(t => t.Contains("をつ"))] - times[shown.FindIndex(t => t.Contains("気を"))];
		Assert.True(slow >= 3 * 0.15f && fast < 0.1f);

		Assert.StartsWith("[Town]", Run("click NextButton"));
	}

	[Fact]
	public void TownShowsTheFiguresAndTheExplorerOrItsAbsence()
	{
		Register();
		string screen = Run("load Town");
		Assert.Contains("Gold: 0G", screen);
		Assert.Contains("NoExplorerText: 探索者がいません。", screen);
		Assert.DoesNotContain("StaminaUsed", screen);
		Assert.True(Object("SummonButton").GetComponent<Button>().interactable);

		PlayerGetResponseModel explorer = Summon();
		// The loaded objects are changed without being saved, and the next town load must show the
		// changes.
		UserPlayerResponseModel.Load().stamina = 0;
		UserPlayerResponseModel.Load().gold = 120;
		screen = Run("load Town");
		Assert.Contains("Gold: 120G", screen);
		Assert.Contains("ExplorerMessage: <color=#f80>" + explorer.playerName + "</color>が", screen);
		Assert.Contains("Thumbnail: <character_" + explorer.thumbnail + ">", screen);
		Assert.Contains("StaminaUsed0", screen);
		Assert.DoesNotContain("NoExplorerText", screen);
		// With an explorer present, the summon button is disabled.
		Assert.False(Object("SummonButton").GetComponent<Button>().interactable);
	}

	[Fact]
	public void SummonsAtFullStaminaThenThroughTheAdDialog()
	{
		Register();
		Run("load Town");
		Assert.StartsWith("[Summon]", Run("click SummonButton"));
		PlayerGetResponseModel first = PlayerGetResponseModel.Load();
		Assert.NotNull(first);
		// The first summon at full stamina skips the dialog and takes stamina from 3 to 2.
		Assert.Equal(2, UserPlayerResponseModel.Load().stamina);

		Run("load Town");
		// From the second summon on, an OK dialog appears first. Pressing OK leaves summon_warning
		// at 0.
		Assert.Contains("SummonOK: OK", Run("click SummonButton"));
		Assert.StartsWith("[Summon]", Run("click SummonOK"));
		Assert.Equal(1, UserPlayerResponseModel.Load().stamina);
		Assert.Equal(0, PlayerPrefs.GetInt("summon_warning"));

		Run("load Town");
		Run("click SummonButton");
		// Choosing no-warning sets summon_warning to 1.
		Assert.StartsWith("[Summon]", Run("click SummonNoWarning"));
		Assert.Equal(1, PlayerPrefs.GetInt("summon_warning"));

		Run("load Town");
		// With stamina used up, selecting a summon shows the error dialog instead of the OK
		// dialog, and stamina stays at 0.
		string screen = Run("TownController.OnSelectSummon");
		Assert.DoesNotContain("SummonOK", screen);
		Assert.Contains("ErrorTitle: ＊エラー＊", screen);
		Assert.Equal(0, UserPlayerResponseModel.Load().stamina);
	}

	[Fact]
	public void ChoosingAQuestStartsItsDungeon()
	{
		Summon();
		// An earlier run holding an item, which starting a quest must replace with an empty run.
		DungeonPlayerModel old = new DungeonPlayerModel();
		old.AddItem(3);
		DungeonPlayerModel.Save(old);
		string screen = Run("click DungeonButton");
		Assert.Contains("QuestListText: 0：はじまりの洞窟（2F）難易度1", screen);
		Assert.DoesNotContain("NendText", screen);
		// NendText is absent while the quest list is open and returns when it closes.
		Assert.Contains("NendText", Run("click QuestListClose"));

		Run("click DungeonButton");
		// List entry 1 starts quest 2 on floor 1.
		Assert.Contains("Contents: <color=#cff>", Run("UIQuestListController.OnSelect 1"));
		Assert.Equal("Dungeon", SceneRunner.sceneName);
		Assert.Equal(2, FloorResponseModel.Load().questId);
		Assert.Equal(1, FloorResponseModel.Load().floor);
		Assert.Empty(DungeonPlayerModel.Load().GetItems());
	}

	[Fact]
	public void NewsListsTheServersNews()
	{
		Summon();
		string screen = Run("click NewsButton");
		Assert.Contains("NewsListText: 2026/12/01　魔物の巣を追加しました", screen);
		// Each news entry's lines appear on separate lines in the screen text.
		Assert.Contains("2026/11/20　サービス開始\n    冒険者の町へようこそ！\n    探索者を", screen);
		Assert.Contains("NendText", Run("click NewsListClose"));
	}

	[Fact]
	public void StatusShowsThePlayerAndTheExplorer()
	{
		PlayerGetResponseModel explorer = Summon();
		string screen = Run("click StatusButton");
		// After one summon, stamina shows 2 with rate and gold still at 0.
		Assert.Contains("StatusPlayer: レート：0\n    ゴールド：0G\n    スタミナ：2", screen);
		Assert.Contains("StatusExplorer: " + explorer.playerName + "\n    クラス：" + explorer.className, screen);
	}

	[Fact]
	public void TickerShowsEachMessageThenFetchesAgain()
	{
		Register();
		Run("load Town");
		List<string> shown = new List<string>();
		Text[] bubbles = { Object("TweetText0").GetComponent<Text>(), Object("TweetText1").GetComponent<Text>() };
		string last = null;
		// Runs 30 × 60 frames, joins the text of the active bubbles with "|" and records each
		// non-empty change.
		for (int frame = 0; frame < 30 * 60; frame++) {
			SceneRunner.Frame();
			string now = string.Join("|", bubbles.Where(b => b.gameObject.activeInHierarchy).Select(b => b.text));
			if (now != last && now != string.Empty) {
				shown.Add(now);
			}
			last = now;
		}
		// More than three messages must appear, at least one must span several lines, and none may
		// keep a literal backslash-n.
		Assert.True(shown.Count > 3);
		Assert.Contains(shown, text => text.Contains("\n"));
		Assert.DoesNotContain(shown, text => text.Contains("\\n"));
	}
}
