/*
 * Holds a player's profile from the server: name, class, thumbnail, personality and rarity with
 * their display names, and a rand value. Parse reads each number through the n field and casts it
 * to int. ToJson writes the same keys back, so Save can store the encrypted JSON under a fixed key
 * and Load can rebuild the model from it. Load returns null when nothing is stored.
 */
using UnityEngine;

public class PlayerGetResponseModel {
    private const string LOCAL_KEY = "f0431619b9623af81c1d78cacaf9dd71";

    public string playerName;   // プレイヤーネーム
    public int classId;         // プレイヤーが属しているクラス
    public string className;    // プレイヤーが属しているクラス名
    public int thumbnail;       // プレイヤーのサムネイル
    public int personalityId;   // 性格ID
    public string personalityName;  // 性格名
    public int rarityId;        // レアリティ
    public string rarityName;   // レアリティ名
    public int rand;            // 能力上昇値

    public PlayerGetResponseModel() {
    }
    public static PlayerGetResponseModel Parse(JSONObject json) {
        PlayerGetResponseModel model = new PlayerGetResponseModel();
        model.playerName = json.GetField("name_jp").str;
        // The cast truncates toward zero, e.g. 3.9 becomes 3.
        model.classId = (int)json.GetField("class_id").n;
        model.className = json.GetField("class_jp").str;
        model.thumbnail = (int)json.GetField("class_thumbnail").n;
        model.personalityId = (int)json.GetField("personality_id").n;
        model.personalityName = json.GetField("personality_jp").str;
        model.rarityId = (int)json.GetField("rarity_id").n;
        model.rarityName = json.GetField("rarity_jp").str;
        model.rand = (int)json.GetField("rand").n;

        return model;
    }
    public string ToJson() {
        JSONObject json = new JSONObject();
        json.AddField("name_jp", this.playerName);
        json.AddField("class_id", this.classId);
        json.AddField("class_jp", this.className);
        json.AddField("class_thumbnail", this.thumbnail);
        json.AddField("personality_id", this.personalityId);
        json.AddField("personality_jp", this.personalityName);
        json.AddField("rarity_id", this.rarityId);
        json.AddField("rarity_jp", this.rarityName);
        json.AddField("rand", this.rand);
        return json.ToString();
    }
    public void Debug() {
        UnityEngine.Debug.Log(this.ToJson());
    }
    #region Local Data
    public static bool Save(PlayerGetResponseModel model) {
        string contents = CryptUtil.Encrypt(model.ToJson());
        return LocalDataUtil.Save(LOCAL_KEY, contents);
    }
    public static PlayerGetResponseModel Load() {
        string contents = LocalDataUtil.Load(LOCAL_KEY);
        if (contents == null) {
            return null;
        }
        // Decrypted text is turned into a JSONObject first because this Parse takes an object,
        // unlike AccountModel.Parse, which takes a string.
        JSONObject json = new JSONObject(CryptUtil.Decrypt(contents));
        return PlayerGetResponseModel.Parse(json);
    }
    public static bool Delete() {
        return LocalDataUtil.Delete(LOCAL_KEY);
    }
    #endregion
}
