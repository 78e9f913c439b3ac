/*
 * Holds the result of a finished dungeon run, parsed from a JSON object: bonus scores for life,
 * items, monsters and events, a total, an episode value, and five jewel counts.
 */
using UnityEngine;

public class DungeonResultResponseModel {
    public int lifeBonus;
    public int itemBonus;
    public int monsterBonus;
    public int eventBonus;
    public int total;
    public int white;
    public int blue;
    public int black;
    public int red;
    public int green;
    public int episode;

    public DungeonResultResponseModel() {
    }

    public static DungeonResultResponseModel Parse(JSONObject json) {
        DungeonResultResponseModel model = new DungeonResultResponseModel();
        model.lifeBonus = JSONUtil.GetInt(json, "life");
        model.itemBonus = JSONUtil.GetInt(json, "item");
        model.monsterBonus = JSONUtil.GetInt(json, "monster");
        model.eventBonus = JSONUtil.GetInt(json, "event");
        model.total = JSONUtil.GetInt(json, "total");
        model.episode = JSONUtil.GetInt(json, "episode");
        // The five colour counts are read from the nested jewel object rather than from the top
        // level.
        JSONObject jewel = json.GetField("jewel");
        model.white = JSONUtil.GetInt(jewel, "white");
        model.blue = JSONUtil.GetInt(jewel, "blue");
        model.black = JSONUtil.GetInt(jewel, "black");
        model.red = JSONUtil.GetInt(jewel, "red");
        model.green= JSONUtil.GetInt(jewel, "green");
        return model;
    }

}
