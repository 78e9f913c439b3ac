/*
 * A mutable pair of integer grid coordinates with JSON conversion under the keys x and y. Copy
 * changes an instance in place, while Sum returns a new one.
 */
using UnityEngine;

public class Position  {
	public int x;		//	X座標
	public int y;		//	Y座標

    public Position(int x, int y) {
        this.x = x;
        this.y = y;
    }
    public void Copy(int x, int y) {
        this.x = x;
        this.y = y;
    }
    /// <summary>
    /// Example: (2,3) plus (0,-1) gives (2,2).
    /// </summary>
    public static Position Sum(Position p1, Position p2) {
        return new Position(p1.x + p2.x, p1.y + p2.y);
    }

    public JSONObject ToJson() {
        JSONObject json = new JSONObject();
        json.AddField("x", this.x);
        json.AddField("y", this.y);
        return json;
    }
    public static Position Parse(JSONObject json) {
        int x = JSONUtil.GetInt(json, "x");
        int y = JSONUtil.GetInt(json, "y");
        return new Position(x, y);
    }
}
