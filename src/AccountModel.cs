/*
 * Holds a guest player id and password and converts them to and from JSON with the keys player_id
 * and password. Save encrypts that JSON with CryptUtil before LocalDataUtil writes it under a
 * fixed key. Load reverses both steps, and Delete removes the stored entry.
 */
using UnityEngine;

public class AccountModel {
    private const string ACCOUNT_KEY = "9be02295f3c64e3e5e5c0a1c14dbf5ef";

    public int playerId;         // ゲストID
    public string password = string.Empty;

    public AccountModel() {
    }

    public static AccountModel Create(int pl, string ps) {
        AccountModel model = new AccountModel();
        model.playerId = pl;
        model.password = ps;
        return model;
    }
    public static AccountModel Parse(string contents) {
        JSONObject json = new JSONObject(contents);
        AccountModel model = new AccountModel();
        model.playerId = (int)json.GetField("player_id").i;
        model.password = json.GetField("password").str;
        return model;
    }
    public string ToJson() {
        JSONObject json = new JSONObject();
        json.AddField("player_id", this.playerId);
        json.AddField("password", this.password);
        return json.ToString();
    }
    public void Debug() {
        UnityEngine.Debug.Log(this.ToJson());
    }
    public static bool Save(AccountModel account) {
        string contents = CryptUtil.Encrypt(account.ToJson());
        return LocalDataUtil.Save(ACCOUNT_KEY, contents);
    }
    public static AccountModel Load() {
        string encodedContents = LocalDataUtil.Load(ACCOUNT_KEY);
        // Only a missing entry yields null; any stored text is decrypted and handed to Parse.
        if (encodedContents == null) {
            return null;
        }
        string contents = CryptUtil.Decrypt(encodedContents);
        return AccountModel.Parse(contents);
    }
    public static bool Delete() {
        return LocalDataUtil.Delete(ACCOUNT_KEY);
    }
}
