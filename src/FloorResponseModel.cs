/*
 * Describes one dungeon floor as received in JSON: quest and floor numbers, grid width and height,
 * start and goal as flat room indices, and the list of rooms. Parse and ToJson use the same field
 * names, so Save can store a floor encrypted under a fixed key and Load can rebuild it. Load
 * returns null when nothing is stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorResponseModel {
    private const string LOCAL_KEY = "96ff304bbd6b37ff120bf88ef9dc106d";

    public int questId;
    public int floor;
    public int width;
    public int height;
    /// <summary>
    /// start and goal are flat indices; DungeonFloorModel turns them into x = index % width and y =
    /// index / width.
    /// </summary>
    public int start;
    public int goal;
    public List<RoomModel> rooms = new List<RoomModel>();

    public FloorResponseModel() {
    }
    public static FloorResponseModel Parse(JSONObject json) {
        FloorResponseModel model = new FloorResponseModel();
        model.questId = JSONUtil.GetInt(json, "quest_id");
        model.floor = JSONUtil.GetInt(json, "floor");
        model.width = JSONUtil.GetInt(json, "width");
        model.height = JSONUtil.GetInt(json, "height");
        model.start = JSONUtil.GetInt(json, "start");
        model.goal = JSONUtil.GetInt(json, "goal");
        UnityEngine.Debug.Log("goal:" + model.goal);
        // Rooms are appended in array order, which DungeonFloorModel indexes as y * width + x.
        List<JSONObject> rooms = json.GetField("rooms").list;
        foreach (JSONObject room in rooms) {
            model.rooms.Add(RoomModel.Parse(room));
        }
        return model;
    }
    public string ToJson() {
        JSONObject json = new JSONObject();
        json.AddField("quest_id", this.questId);
        json.AddField("floor", this.floor);
        json.AddField("width", this.width);
        json.AddField("height", this.height);
        json.AddField("start", this.start);
        json.AddField("goal", this.goal);
        json.AddField("rooms", RoomModel.ToJsonList(this.rooms));
        return json.ToString();
    }
    public void Debug() {
        UnityEngine.Debug.Log(this.ToJson());
    }
    public static bool Save(FloorResponseModel target) {
        UnityEngine.Debug.Log("save:" + target.ToJson());
        string contents = CryptUtil.Encrypt(target.ToJson());
        return LocalDataUtil.Save(LOCAL_KEY, contents);
    }
    public static FloorResponseModel Load() {
        string contents = LocalDataUtil.Load(LOCAL_KEY);
        if (contents == null) {
            return null;
        }
        JSONObject json = new JSONObject(CryptUtil.Decrypt(contents));
        return FloorResponseModel.Parse(json);
    }
    public static bool Delete() {
        return LocalDataUtil.Delete(LOCAL_KEY);
    }
}
