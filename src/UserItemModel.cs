/*
 * Pairs a record id with an item id and converts these pairs to and from JSON with the keys id and
 * item_id. Parse and ToJson are inverses, and ParseArray and ToJsonArray apply them to each list
 * element in order. Parse falls back to 0 for a missing key.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserItemModel
{
    public int id;
    public int itemId;

    /// <summary>
    /// The object initializer in Parse needs this parameterless constructor.
    /// </summary>
    public UserItemModel(){}
    public UserItemModel(int id, int itemId)
    {
        this.id = id;
        this.itemId = itemId;
    }

    public static UserItemModel Parse(JSONObject json)
    {
        return new UserItemModel
        {
            id     = JSONUtil.GetInt(json, "id"),
            itemId = JSONUtil.GetInt(json, "item_id"),
        };
    }

    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject();
        json.AddField("id", id);
        json.AddField("item_id", itemId);
        return json;
    }

    public static JSONObject ToJsonArray(List<UserItemModel> models)
    {
        JSONObject[] jsonObjs = new JSONObject[models.Count];
        int i = 0;
        foreach (UserItemModel m in models)
        {
            jsonObjs[i] = m.ToJson();
            i++;
        }
        return new JSONObject(jsonObjs);
    }

    public static List<UserItemModel> ParseArray(JSONObject json)
    {
        List<UserItemModel> ls = new List<UserItemModel>();
        // json must be an array of item objects.
        List<JSONObject> jsons = json.list;
        foreach (JSONObject j in jsons) {
            ls.Add(UserItemModel.Parse(j));
        }
        return ls;
    }
}
