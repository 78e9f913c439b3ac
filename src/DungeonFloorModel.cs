/*
 * Tracks progress on one dungeon floor: the position on a width-by-height grid of rooms, the
 * previous position, which rooms have been reached, the progress section inside the current room,
 * and a set of switch keys. Rooms are addressed by a flat index y * width + x, which SetFloor also
 * uses to turn the floor's start and goal into coordinates. Init sizes the reach list and places
 * the player at start, so it runs before moves or reach queries on a new floor. Parse restores
 * position, reach, section and switch data but not the floor or its size, which SetFloor supplies.
 * The state is stored encrypted under a fixed key.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonFloorModel {

    private const string DUNGEON_FLOOR_KEY = "4e3b8f36d1ca1fc6b6ba0ff3157972d1";

    private FloorResponseModel floor;

    // Dungeon全体から見て数値でもっていく
    private Size size;
    private Position start;
    private Position goal;
    private Position current;
    private Position back;

    private int section;

    private List<bool> isReaches = new List<bool>();

    /// <summary>
    /// Keys of switches turned on; SwitchOn keeps each key in the list once.
    /// </summary>
    private List<string> switchOn = new List<string>();

    public DungeonFloorModel() {
    }

    public void SetFloor(FloorResponseModel floor) {
        this.floor = floor;
        this.size = new Size(floor.width, floor.height);
        // Example: width 5 and start 12 give x = 12 % 5 = 2 and y = 12 / 5 = 2.
        this.start = new Position(floor.start % this.size.width, floor.start / this.size.width);
        this.goal = new Position(floor.goal % this.size.width, floor.goal / this.size.width);
        Debug.Log("start x:" + this.start.x + " y:" + this.start.y);
    }

    /// <summary>
    /// 初回ロードまたはリトライの時, 1フロア目に行くときだけ呼び出す.
    /// 途中リトライ, 下への階段の時はSetFloorでOK
    /// </summary>
    /// <param name="floor">Floor.</param>
    public void Init(FloorResponseModel floor, bool isEnter) {
        this.SetFloor(floor);
        // One flag per room, all false, so the list must be rebuilt whenever the floor size
        // changes.
        this.ResetReach(size.GetArea());
        // Separate Position objects are created because Move and MoveBack edit current and back in
        // place, which would otherwise alter start.
        this.current = new Position(this.start.x, this.start.y);
        this.back = new Position(this.start.x, this.start.y);
        this.section = 0;

        // Switches survive a retry and are cleared only when isEnter is true.
        if (isEnter) {
            this.switchOn.Clear();
        }
    }

    /// <summary>
    /// 踏破済みのデータをリセット.
    /// </summary>
    /// <param name="mapSize">Map size.</param>
    public void ResetReach(int mapSize) {
        this.isReaches.Clear();
        for (int i = 0; i < mapSize; i++) {
            this.isReaches.Add(false);
        }
    }

    /// <summary>
    /// 移動等で判定に使うために取得する.
    /// </summary>
    /// <returns>The current room model.</returns>
    public RoomModel GetCurrentRoomModel() {
        // Example: on a width-4 floor, position (2,1) is room 1 * 4 + 2 = 6, so rooms must be
        // listed row by row.
        return floor.rooms[getCurrentIndex()];
    }

    public void SetIsReachRoom(bool isReach) {
        this.isReaches[this.getCurrentIndex()] = isReach;
    }
    public bool GetIsReachRoom() {
        return this.isReaches[this.getCurrentIndex()];
    }

    /// <summary>
    /// 移動できるかチェックして動かす.
    /// </summary>
    /// <param name="d">D.</param>
    public bool Move(Direction d) {
        bool canMove = false;
        // back is overwritten before the check, so a blocked move also records the spot the player
        // left.
        this.back.Copy(this.current.x, this.current.y);
        if (!DirectionUtil.CanMove(this.current, this.size, d)) {
            // 移動できないので部屋に投げる
            canMove = false;
            // A blocked move sends the player to the goal room and returns false.
            this.current = new Position(this.goal.x, this.goal.y);
            Debug.Log("Move : force move to goal");
        } else {
            // 移動できたら動かす
            canMove = true;
            // The step offset for the direction is added to build a new current position.
            this.current = Position.Sum(this.current, DirectionUtil.ToPosition(d));
        }
        // Entering any room restarts its section progress at 0.
        this.SetSection(0);
        return canMove;
    }
    public bool MoveBack() {
        // Swaps current and back, so two calls in a row return to the first position; it always
        // reports success.
        Position old = new Position(this.current.x, this.current.y);
        this.current.Copy(this.back.x, this.back.y);
        this.back.Copy(old.x, old.y);
        this.SetSection(0);
        return true;
    }

    private int getCurrentIndex() {
        Debug.Log("getCurrentIndex:" + (current.y * size.width + current.x));
        return current.y * size.width + current.x;
    }

    /// <summary>
    /// 部屋の進捗セクションを取得.
    /// </summary>
    /// <returns>The section.</returns>
    public int GetSection() {
        return this.section;
    }
    /// <summary>
    /// 部屋の進捗セクションを次に進める.
    /// </summary>
    /// <returns>The section.</returns>
    public void SetSection(int next) {
        this.section = next;
    }

    public bool FindSwitch(string key) {
        // Compares strings by value, and FindIndex gives -1 when the key is absent.
        return 0 <= this.switchOn.FindIndex((string target) => {
            return target == key;
        } );
    }
    /// <summary>
    /// Returns false for a key that is already on, so the list holds no duplicates through this
    /// path.
    /// </summary>
    public bool SwitchOn(string key) {
        if (this.FindSwitch(key)) {
            return false;
        }
        Debug.Log("Switch On:" + key);
        this.switchOn.Add(key);
        return true;
    }
    /// <summary>
    /// Example: keys a and b give "a,b"; an empty list gives an empty string.
    /// </summary>
    public string GetSwitchesFormString() {
        string str = string.Empty;
        bool firstFlag = true;
        foreach (string s in this.switchOn) {
            if (!firstFlag) {
                str += ",";
            }
            str += s;
            firstFlag = false;
        }
        return str;
    }

    public static DungeonFloorModel Parse(string contents) {
        JSONObject json = new JSONObject(contents);
        DungeonFloorModel model = new DungeonFloorModel();
        model.current = Position.Parse(json.GetField("current"));
        model.back = Position.Parse(json.GetField("back"));
        model.start = Position.Parse(json.GetField("start"));
        model.goal = Position.Parse(json.GetField("goal"));
        model.isReaches = JSONUtil.ParseBoolList(json.GetField("is_reaches"));
        model.section = JSONUtil.GetInt(json, "section");
        // switches is optional; without it the list stays empty.
        if (json.HasField("switches")) {
            model.switchOn = JSONUtil.ParseStringList(json.GetField("switches"));
        }
        return model;
    }
    public string ToJson() {
        JSONObject json = new JSONObject();
        json.AddField("current", this.current.ToJson());
        json.AddField("back", this.back.ToJson());
        json.AddField("start", this.start.ToJson());
        json.AddField("goal", this.goal.ToJson());
        json.AddField("is_reaches", JSONUtil.ToBoolArray(this.isReaches));
        json.AddField("section", this.section);
        json.AddField("switches", JSONUtil.ToStringArray(this.switchOn));
        return json.ToString();
    }
    public static bool Save(DungeonFloorModel model) {
        bool result = LocalDataUtil.Save(DUNGEON_FLOOR_KEY, CryptUtil.Encrypt(model.ToJson()));
        return result;
    }
    public static DungeonFloorModel Load() {
        string contents = LocalDataUtil.Load(DUNGEON_FLOOR_KEY);
        if (contents == null) {
            return null;
        }
        return DungeonFloorModel.Parse(CryptUtil.Decrypt(contents));
    }
    public static bool Delete() {
        return LocalDataUtil.Delete(DUNGEON_FLOOR_KEY);
    }
}
