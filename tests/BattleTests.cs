/*
 * Drives battles in the dungeon through the host and checks the fight texts, damages, monster
 * tint, header shake, recorded monsters and quest failure. A test seeds Random where the rolls
 * matter, sets up a hero and a room with the base class's helpers, starts the battle with a click,
 * then collects the fight with Fight, which presses the first choice through Next until the Battle
 * object goes inactive. The last two tests call AttackModel directly: one checks that the preview
 * of a body plus weapon attack promises what SumModel gives, and the other checks that rolling the
 * same face twice gives the same sum.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests : Fresh
{
	/// <summary>
	/// Holds what one press of the choice produced: the text shown when the step settles, the
	/// highest red channel the monster's sprite reached during it, and whether the header moved
	/// away from x = 0 on any frame.
	/// </summary>
	class Step
	{
		public string text;
		public float red;
		public bool shaken;
	}

	static string Shown => Object("BattleContents").GetComponent<Text>().text;
	static bool Fighting => Object("Battle").activeSelf;

	/// <summary>Presses next once and runs the frames of the step it starts, watching the monster's tint and the header.</summary>
	static Step Next()
	{
		Step step = new Step();
		Text next = Object("BattleSelect0").GetComponent<Text>();
		Find<DungeonBattleController>().Select(0);
		SceneRunner.Frame();
		// Runs at most 300 frames, stopping early once the Battle object closes or the
		// BattleSelect0 text is enabled again, which marks the end of this step. The cap keeps a
		// step that never settles from looping for ever.
		for (int frame = 0; frame < 300 && Fighting && !next.enabled; frame++) {
			SceneRunner.Frame();
			MonsterEventController monster = Find<MonsterEventController>();
			if (monster != null) {
				// Single throws unless the monster has exactly one child. Taking the maximum keeps
				// a tint that shows for only a few frames.
				step.red = System.Math.Max(step.red, monster.transform.Cast<Transform>().Single().GetComponent<SpriteRenderer>().color.r);
			}
			step.shaken |= Object("Header").transform.localPosition.x != 0f;
		}
		// A step that closes the battle records empty text, so in a fight's list the last entry is
		// blank and the one before it carries the final message.
		step.text = Fighting ? Shown : string.Empty;
		// SceneRunner collects the exceptions that game code throws during frames instead of
		// letting them escape, so this assertion is what makes such an error fail the test.
		Assert.Empty(SceneRunner.errors);
		return step;
	}

	/// <summary>Every step of the fight, from the first until it ends.</summary>
	static List<Step> Fight()
	{
		// The first entry is the text already on screen before any press. It has no frames behind
		// it, so its red and shaken stay at their defaults.
		List<Step> steps = new List<Step> { new Step { text = Shown } };
		while (Fighting) {
			steps.Add(Next());
		}
		Run("wait 0");
		return steps;
	}

	static List<int> Damages(IEnumerable<Step> steps, string target)
	{
		// Captures the number in each step's damage line for target. For example,
		// "...スライム</color>に<color=#f80>3</color>のダメージ！" yields 3. Steps without such a line are
		// dropped.
		return steps.Select(s => Regex.Match(s.text, target + "</color>に<color=#f80>(\\d+)</color>のダメージ！"))
			.Where(m => m.Success).Select(m => int.Parse(m.Groups[1].Value)).ToList();
	}

	[Fact]
	public void AFightIsWonWithAndWithoutAWeapon()
	{
		// A fixed seed makes the rolls, and so the whole fight, the same on every run.
		Random.InitState(3);
		Explorer(2, 2);
		Enter(1, 2, 0, 1, "monster:1:0", "monster:1:0");
		Run("click Select0");
		Assert.Contains("<color=#cff>テスト</color>のこうげき！", Shown);
		List<Step> steps = Fight();

		Assert.Contains("<color=#cff>テスト</color>は<color=#cfa>スライム</color>をたおした！", steps[steps.Count - 2].text);
		Assert.Contains("Contents: 魔物はいなくなった。", Host.Screen());
		Assert.Equal("1", DungeonPlayerModel.Load().GetMonstersFormString());
		List<int> dealt = Damages(steps, "スライム");
		// The fight ends on the first hit that takes the total to 4 or more. For example, hits of
		// 2 and 3 sum to 5, which is at least 4, and 5 - 3 = 2, which is below 4.
		Assert.True(dealt.Sum() >= 4 && dealt.Sum() - dealt.Last() < 4);
		Assert.All(dealt, d => Assert.Contains(d, new[] { 2, 3, 4 }));
		Assert.All(steps.Where(s => s.text.Contains("＊ズバババッ＊")), s => Assert.Matches("「(ぷるっ|ぷにっ)」", s.text));
		// Skip(1) leaves out the opening entry, whose red is still 0 because no frames were
		// watched for it. Every later hit must tint the monster past 0.5 red at some point.
		Assert.All(steps.Skip(1).Where(s => s.text.Contains("＊ズバババッ＊")), s => Assert.True(s.red > 0.5f));
		Assert.All(steps.Where(s => s.text.Contains("＊スカッ＊")), s => Assert.Contains("「あれっ？」", s.text));
		// Each tackle by the slime must deal 1 to the hero and shake the header during that step.
		foreach (Step s in steps.Where(s => s.text.Contains("<color=#cfa>スライム</color>のたいあたり！"))) {
			Assert.Contains("　<color=#f80>＊バキッ！＊</color>\n\n<color=#cff>テスト</color>に<color=#f80>1</color>のダメージ！", s.text);
			Assert.True(s.shaken);
		}
		Assert.Equal(Vector3.zero, Object("Header").transform.localPosition);

		// Opens the menu, equips the first item and closes the menu, then starts a second fight.
		// With the weapon equipped, the allowed damages change from 2, 3 or 4 to 2, 4 or 6.
		Run("click MenuButton");
		Run("UIInventoryController.OnEquip 0");
		Run("click MenuButton");
		Run("click Select1");
		Run("click Select0");
		dealt = Damages(Fight(), "スライム");
		Assert.All(dealt, d => Assert.Contains(d, new[] { 2, 4, 6 }));
		// The second win appends a second 1, so the monsters string records each defeat.
		Assert.Equal("1,1", DungeonPlayerModel.Load().GetMonstersFormString());
	}

	[Fact]
	public void ALostFightEndsTheQuestAsFailed()
	{
		Explorer(3);
		Enter(1, 1, 0, 0, "monster:4:0");
		Run("click Select0");
		Assert.Contains("<color=#cfa>ドラゴン</color>は炎をはいた！\n　<color=#f80>＊ゴォオオオオ！＊</color>", Shown);
		// The dragon's opening fire already brings the hero's life to 0, and the menu button is
		// locked while the fight finishes.
		Assert.Equal(0, Hero.GetLife());
		Assert.False(Object("MenuButton").GetComponent<Button>().interactable);
		Fight();
		Assert.Contains("ClearTitle: ＊クエスト失敗＊", Host.Screen());
	}

	[Fact]
	public void TheMonsterFleesOnceItsTurnsAreOver()
	{
		Explorer(2);
		Enter(1, 1, 0, 0, "monster:3:0");
		Run("click Select0");
		List<Step> steps = Fight();
		// Four entries: the opening text, the dodge, the flight, and the blank entry for the
		// closed battle.
		Assert.Equal(4, steps.Count);
		Assert.Contains("<color=#cfa>こうもり</color>は<color=#cff>テスト</color>のまわりをとびまわっている\n\n<color=#cff>テスト</color>はひらりとかわした！", steps[1].text);
		Assert.Contains("<color=#cfa>こうもり</color>はにげだした！", steps[2].text);
		Assert.Contains("Contents: 魔物はいなくなった。", Host.Screen());
		// A monster that flees is not recorded and leaves no object under EventObject.
		Assert.Equal(string.Empty, DungeonPlayerModel.Load().GetMonstersFormString());
		Assert.Empty(Object("EventObject").transform.Cast<Transform>());
	}

	[Fact]
	public void ABarrierItemBlocksTheMonstersHits()
	{
		Explorer(2, 5);
		Enter(1, 1, 0, 0, "monster:2:0");
		int life = Hero.GetLife();
		Run("click Select0");
		// Keeps only the goblin's steps that mention damage. Each of them must show the item's
		// avoidance text, and the hero's life must end unchanged.
		List<Step> defenses = Fight().Where(s => s.text.StartsWith("<color=#cfa>ゴブリン</color>") && s.text.Contains("のダメージ！")).ToList();
		Assert.NotEmpty(defenses);
		Assert.All(defenses, s => Assert.Contains("おおっと！\nアイテムの効果で<color=#fca>ダメージ回避</color>！", s.text));
		Assert.Equal(life, Hero.GetLife());
	}

	[Fact]
	public void TheOpeningMoveFollowsTheRoomsRand()
	{
		Explorer(2);
		// The room's rand is the number after the second colon. At 75 the second choice is to
		// watch, after which the monster moves first.
		Assert.Contains("Select1: 【ようすをみる】", Enter(1, 1, 0, 0, "monster:1:75"));
		Run("click Select1");
		Assert.Equal("<color=#cff>テスト</color>はようすをみることにした..\n\n魔物はこちらに気づき、<color=#cff>テスト</color>におそいかかる！\n", Shown);
		Assert.StartsWith("<color=#cfa>スライム</color>", Next().text);

		// For each of the seeds 0 to 11 with rand 35, the shout either succeeds or fails. The next
		// step opens with the hero's attack exactly when the shout succeeded.
		for (int seed = 0; seed < 12; seed++) {
			Random.InitState(seed);
			DungeonPlayerModel.Delete();
			Enter(1, 1, 0, 0, "monster:1:35");
			Run("click Select1");
			Assert.StartsWith("<color=#cff>テスト</color>はおおごえでさけんだ！", Shown);
			bool first = Shown.Contains("魔物はひるんでいる！\n<color=#cff>テスト</color>は先手を取った！");
			Assert.True(first || Shown.Contains("だが失敗してしまった..\n魔物は怒り、"));
			Assert.Equal(first, Next().text.Contains("のこうげき！"));
		}

		bool fell = false;
		// Tries seeds upward until a thrown hit deals 4 or more. For every seed tried, the
		// following step reports a kill exactly when the hit reached 4.
		for (int seed = 0; !fell; seed++) {
			Random.InitState(seed);
			DungeonPlayerModel.Delete();
			Enter(1, 1, 0, 0, "monster:1:5");
			Run("click Select1");
			Match hit = Regex.Match(Shown, "<color=#f80>(\\d+)</color>のダメージをあたえた！");
			Assert.True(hit.Success || Shown.Contains("だが失敗してしまった..\n魔物はこちらに気づき"));
			fell = hit.Success && int.Parse(hit.Groups[1].Value) >= 4;
			Assert.Equal(fell, Next().text.Contains("をたおした！"));
		}
	}

	static AttackModel Attack(AttackModel.EventType type, int param)
	{
		// The line of speech is set to the type's name, so every model has text to show.
		return new AttackModel { type = type, param = param, serifJp = type.ToString() };
	}

	/// <summary>What the preview text promises: a skill, a miss, or damage or healing of an amount.</summary>
	static string Promise(string preview)
	{
		// The first colored number in the preview, tagged f80 or 0f8, is the amount. For example,
		// a preview with "ダメージ" and "<color=#f80>5</color>" gives "damage 5". If no number is
		// tagged, the label ends with an empty amount.
		Match amount = Regex.Match(preview, "<color=#(f80|0f8)>(\\d+)</color>");
		return preview.Contains("スキル") ? "skill" : preview.Contains("ミス") ? "miss"
			: (preview.Contains("ダメージ") ? "damage " : "heal ") + amount.Groups[2].Value;
	}

	static string Outcome(AttackModel attack)
	{
		// Builds the same labels as Promise from the summed model, so the two strings compare
		// directly.
		return attack.type == AttackModel.EventType.Skill ? "skill" : attack.IsDamageType() ? "damage " + attack.param
			: attack.IsHealType() ? "heal " + attack.param : "miss";
	}

	[Fact]
	public void ThePreviewOfABodyAndWeaponAttackIsWhatTheSumGives()
	{
		// Tries every pair of event types, with a body parameter of 3 and a weapon parameter of 2.
		// A preview equal to the body's own text means the weapon adds nothing, so the sum must
		// keep the body's type and parameter. Any other preview must promise the sum's outcome,
		// and the failure message names the pair.
		foreach (AttackModel.EventType bodyType in System.Enum.GetValues<AttackModel.EventType>()) {
			foreach (AttackModel.EventType equipType in System.Enum.GetValues<AttackModel.EventType>()) {
				AttackModel body = Attack(bodyType, 3);
				AttackModel equip = Attack(equipType, 2);
				string preview = body.ToStatusStringWithEquip(equip);
				AttackModel sum = AttackModel.SumModel(body, equip);
				if (preview == body.ToStatusString()) {
					Assert.Equal((body.type, body.param), (sum.type, sum.param));
				} else {
					Assert.True(Promise(preview) == Outcome(sum), bodyType + " + " + equipType + ": " + preview + " / " + Outcome(sum));
				}
			}
		}
	}

	[Fact]
	public void AWeaponsAttackStaysTheSameHoweverOftenItIsRolled()
	{
		// The cast throws unless item 2 is created as equipment.
		EquipmentItemModel sword = (EquipmentItemModel)ItemModel.Create(2);
		CharacterObject thief = CharacterObject.Create(new PlayerGetResponseModel { classId = 2 });
		// Summing the same face twice must give the same type and parameter, so neither GetAttack
		// nor SumModel may leave changes that build up between calls.
		for (int face = 0; face < 6; face++) {
			AttackModel first = AttackModel.SumModel(thief.GetAttack(face), sword.GetAttack(face));
			AttackModel again = AttackModel.SumModel(thief.GetAttack(face), sword.GetAttack(face));
			Assert.Equal((first.type, first.param), (again.type, again.param));
		}
		Assert.Equal(2, sword.GetAttack(0).param);
		Assert.Equal(string.Empty, sword.GetAttack(0).serifJp);
	}
}
