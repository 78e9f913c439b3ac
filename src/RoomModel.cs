/*
 * Describes one map room by type, param and rand, and converts rooms to and from JSON. Parse reads
 * the type from the event key through GetType, which matches without regard to case. ToJson writes
 * the enum name back, so a JSON round trip keeps the type: EVENT is written as "EVENT" and read
 * back through "event".
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RoomModel
{
    public RoomType type;
    public int param;
    public int rand;

    public static RoomType GetType(string type)
    {
        type = type.ToLower();

        if (type == "event") {
            return RoomType.EVENT;
        }
        if (type == "item") {
            return RoomType.ITEM;
        }
        if (type == "monster") {
            return RoomType.MONSTER;
        }

        // Unknown text, and the empty string JSONUtil returns for a missing event key, both become
        // WALL.
        return RoomType.WALL;
    }

    public static RoomModel Parse(JSONObject json)
    {
        return new RoomModel
        {
            type  = GetType(JSONUtil.GetString(json, "event")),
            param = JSONUtil.GetInt(json, "param"),
            rand  = JSONUtil.GetInt(json, "rand"),
        };
    }

    public static JSONObject ToJsonList(List<RoomModel> models)
    {
        JSONObject[] jsonObjs = new JSONObject[models.Count];
        int i = 0;
        foreach (RoomModel m in models)
        {
            jsonObjs[i] = m.ToJson();
            i++;
        }
        return new JSONObject(jsonObjs);
    }

    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject();
        json.AddField("event", type.ToString());
        json.AddField("param", param);
        json.AddField("rand", rand);
        return json;
    }

    public void Debug()
    {
        UnityEngine.Debug.Log ( ToJson() );
    }
}
