/*
 * Parses server replies and scenario rows directly, without the Fresh base class, so no host or
 * save folder is involved.
 */
using System.Collections.Generic;
using Xunit;

public class ModelTests
{
	[Theory]
	[InlineData("{\"status\":\"ok\",\"maintenance\":false,\"version\":1}", ResponseType.OK)]
	[InlineData("{\"status\":\"ng\",\"maintenance\":false,\"version\":1}", ResponseType.FAIL)]
	[InlineData("{\"status\":\"ok\",\"maintenance\":true,\"version\":1}", ResponseType.MAINTENANCE)]
	[InlineData("{\"status\":\"ok\",\"maintenance\":false,\"version\":2}", ResponseType.VERSION_UP)]
	public void ResponseParseTellsTheServersAnswer(string contents, ResponseType expected)
	{
		// Any status other than ok gives FAIL. With ok, maintenance true gives MAINTENANCE, and
		// version 2 gives VERSION_UP.
		Assert.Equal(expected, ResponseModel.Parse(contents));
	}

	[Fact]
	public void ScenarioIsBuiltFromARowOfText()
	{
		ScenarioModel scenario = ScenarioModel.Create(new Dictionary<string, string> {
			{ "contents", "扉がある。[br] 鍵はかかっている。[br]" },
			{ "select1", "use_item=3,switch=door,jump=0" }, { "select1_label", "鍵をつかう" },
			{ "select2", "" }, { "select2_label", "" },
			{ "select3", "move=b" }, { "select3_label", "もどる" },
			{ "event_type", "Character" }, { "event_param", "7" },
			{ "condition", "have_item=3, switch_off=Door" },
			{ "boot", "damage=2,done" },
		});

		// "[br] " followed by a space becomes a newline, while the final "[br]", which has no
		// space after it, is kept as written.
		Assert.Equal("扉がある。\n鍵はかかっている。[br]", scenario.contents);
		// The empty select2 is dropped, leaving two choices.
		Assert.Equal(new[] { "鍵をつかう", "もどる" }, scenario.selects.ConvertAll(s => s.label));
		// use_item=3, switch=door and jump=0 map to UseItem, SwitchOn and Jump, each keeping the
		// text after "=" as its param.
		Assert.Equal(new[] { EventType.UseItem, EventType.SwitchOn, EventType.Jump }, scenario.selects[0].events.ConvertAll(e => e.type));
		Assert.Equal(new[] { "3", "door", "0" }, scenario.selects[0].events.ConvertAll(e => e.param));
		Assert.Equal("Character", scenario.eventPrefab);
		Assert.Equal(7, scenario.eventParam);
		Assert.Equal(RoomEventCondition.Type.HAVE_ITEM, scenario.conditions[0].type);
		// Conditions still parse when a space follows the comma, and the argument "Door" comes
		// back as "door".
		Assert.Equal(RoomEventCondition.Type.SWITCH_OFF, scenario.conditions[1].type);
		Assert.Equal("door", scenario.conditions[1].arg);
		Assert.Equal(new[] { EventType.DamageHp, EventType.Done }, scenario.bootEvents.ConvertAll(e => e.type));
		// "done" has no "=", so its param is null.
		Assert.Null(scenario.bootEvents[1].param);
	}
}
