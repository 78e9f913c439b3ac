/*
 * Holds a player's state for one dungeon run: current and maximum HP, an inventory of user items
 * with its own id counter, the equipped item's user id, and the ids of defeated monsters. Init
 * seeds it from a CharacterObject. Item effects go through SetItemEffects into SetLife and
 * AddMaxLife, which keep HP within 0..maxLife and maxLife within 0..99. Each held item gets a user
 * id from newItemId, counting from 1, and equipUserItemId refers to one of them; the 0 set by Init
 * matches no item. The FormString methods flatten the state into comma lists, and the whole model
 * is stored encrypted under a fixed key.
 */
using UnityEngine;
using System.Collections.Generic;

public class DungeonPlayerModel {
    private const int MAX_INVENTORY_COUNT = 12; // アイテムの所有上限
    /// <summary>
    /// Upper cap that SetMaxLife applies to maximum HP.
    /// </summary>
    private const int MAX_MAX_LIFE = 99;
    private const string DUNGEON_PLAYER_KEY = "56573d7d1ff411e0bfec8ab212d2c6df";

    private int life = 0;   // 現在のHP
    private int maxLife = 0;    // 最大HP

    private int equipUserItemId;    // 装備してる武器のユーザーアイテムID
    private int newItemId = 1;  // アイテム獲得のたびに増加していく値

    private List<UserItemModel> items = new List<UserItemModel>();
    /// <summary>
    /// Slot limit for items; Init recomputes it from technical.
    /// </summary>
    private int inventoryCount = 8;  // 所持上限

    /// <summary>
    /// Ids of defeated monsters in order of defeat; the same id may appear more than once.
    /// </summary>
    private List<int> monsters = new List<int>();

    public DungeonPlayerModel() {
    }

    /// <summary>
    /// CharacterObjectからHPを移すためのInit.
    /// </summary>
    /// <param name="player">Player.</param>
    public void Init(CharacterObject player) {
        this.items.Clear();
        this.monsters.Clear();
        // Example: technical 3 gives room for 5 items, up to MAX_INVENTORY_COUNT.
        this.inventoryCount = Mathf.Min(2 + player.technical, MAX_INVENTORY_COUNT);
        this.newItemId = 1;
        this.equipUserItemId = 0;
        // CharacterObjectの最初のHPを最大体力にしておく.
        this.life = player.hp;
        // Assigned directly, so Init does not apply the 99 cap that SetMaxLife enforces.
        this.maxLife = player.hp;
    }

    public int GetLife() {
        return this.life;
    }
    public int GetMaxLife() {
        return this.maxLife;
    }
    public void SetLife(int target) {
        // Clamps to 0..maxLife, e.g. maxLife 20 with target 25 stores 20.
        if (target < 0) {
            target = 0;
        }
        if (this.maxLife < target) {
            target = this.maxLife;
        }
        this.life = target;
    }
    public void SetMaxLife(int target) {
        // Clamps to 0..99 but leaves life untouched; AddMaxLife adjusts life afterwards.
        if (target < 0) {
            target = 0;
        }
        if (MAX_MAX_LIFE < target) {
            target = MAX_MAX_LIFE;
        }
        this.maxLife = target;
    }
    /// <summary>
    /// アイテム所持数が最大値か.
    /// </summary>
    /// <returns><c>true</c>, アイテム所持数が最大値, <c>false</c> そうでない.</returns>
    public bool IsFullItem() {
        return this.inventoryCount <= this.items.Count;
    }
    /// <summary>
    /// アイテムを所持する.
    /// </summary>
    /// <returns><c>true</c>, 成功, <c>false</c> 所持数を超えている.</returns>
    /// <param name="itemId">Item identifier.</param>
    public bool AddItem(int itemId) {
        // Same fullness test as IsFullItem.
        if (this.inventoryCount <= this.items.Count) {
            return false;
        }
        UserItemModel model = new UserItemModel(this.newItemId, itemId);
        // New items go to the front, so index 0 in GetItems is the newest.
        this.items.Insert(0, model);
        this.newItemId++;
        return true;
    }
    public bool HaveItem(int itemId) {
        for (int i = 0; i < this.items.Count; i++) {
            // 装備中はだめですよ( ˘ω˘ )
            if (this.items[i].itemId == itemId && this.items[i].id != this.equipUserItemId) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// アイテムを捨てる.
    /// </summary>
    /// <returns><c>true</c>, 成功, <c>false</c> 自分の持ってないアイテム.</returns>
    /// <param name="itemId">Item identifier.</param>
    public bool RemoveItem(int itemId) {
        // Removes the first unequipped match, which is the newest one because AddItem inserts at
        // the front.
        for (int i = 0; i < this.items.Count; i++) {
            // 装備中は捨てない
            if (this.items[i].itemId == itemId && this.items[i].id != this.equipUserItemId) {
                this.items.RemoveAt(i);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Removes by position and, unlike RemoveItem, does not skip the equipped item.
    /// </summary>
    public bool RemoveItemAt(int index) {
        if (0 <= index && index < this.items.Count) {
            this.items.RemoveAt(index);
            return true;
        }
        return false;
    }
    public List<UserItemModel> GetItems() {
        // Returns the live list, so changes made by callers change the inventory.
        return this.items;
    }
    /// <summary>
    /// 装備するアイテムの設定.
    /// </summary>
    /// <returns>The equip item.</returns>
    /// <param name="userItemId">User item identifier.</param>
    public void SetEquipItem(int userItemId) {
        // The id is not checked against the inventory; an id that no item has makes
        // GetEquipUserItem return null.
        this.equipUserItemId = userItemId;
    }
    /// <summary>
    /// 装備したアイテムを取得する.
    /// 取得できない場合はnullを返す
    /// </summary>
    /// <returns>The equip user item.</returns>
    public UserItemModel GetEquipUserItem() {
        return this.items.Find((UserItemModel item) => {
            return item.id == this.equipUserItemId;
        } );
    }
    public EquipmentItemModel GetEquipItem() {
        UserItemModel item = this.GetEquipUserItem();
        if (item == null) {
            return null;
        }
        // Loads a fresh copy of the item asset; the cast gives null when the item is not an
        // EquipmentItemModel.
        return ItemModel.Create(item.itemId) as EquipmentItemModel;
    }
    public int GetInventoryCount() {
        return this.inventoryCount;
    }

    public void SetItemEffects(List<ItemEvent> itemEvents) {
        foreach (ItemEvent e in itemEvents) {
            this.setItemEffect(e);
        }
    }
    private void setItemEffect(ItemEvent itemEvent) {
        // The event's parameter is stored as a string and is converted here.
        int param = Converter.ToInt(itemEvent.param);
        switch (itemEvent.type) {
            case ItemEventType.Heal:
                this.SetLife(this.life + param);
                break;
            case ItemEventType.ChangePow:
                this.AddMaxLife(param);
                break;
            // Tec and Int changes have no effect on this model.
            case ItemEventType.ChangeTec:
                break;
            case ItemEventType.ChangeInt:
                break;
        }
    }
    /// <summary>
    /// 最大HPをappendParam分増加させる.
    /// 現在HPはmaxHPの増加量以上には増えない
    /// </summary>
    /// <returns>The max life.</returns>
    /// <param name="param">変化量</param>
    public void AddMaxLife(int param) {
        // Example: life 10 of 20 with +5 gives 15 of 25; life 18 of 20 with -8 gives maxLife 12
        // and clamps life to 12.
        this.SetMaxLife(this.maxLife + param);
        if (param > 0) {
            this.SetLife(this.life + param);
        } else {
            this.SetLife(this.life);
        }
    }

    /// <summary>
    /// バトルに持ち込む効果を取得する.
    /// </summary>
    /// <returns>The battle effects.</returns>
    public List<ItemEvent> GetBattleEffects() {
        List<ItemEvent> result = new List<ItemEvent>();
        // Collects hasEvents from every held item, equipped or not, in inventory order, and loads
        // each item through ItemModel.Create.
        foreach (UserItemModel item in this.GetItems()) {
            ItemModel m = ItemModel.Create(item.itemId);
            foreach (ItemEvent e in m.hasEvents) {
                result.Add(e);
            }
        }
        return result;
    }

    #region Monster
    /// <summary>
    /// モンスターを撃破したことを登録する.
    /// </summary>
    /// <returns><c>true</c>, 成功, <c>false</c> 登録上限を超えたので失敗.</returns>
    /// <param name="monsterId">Monster identifier.</param>
    public bool AddMonster(int monsterId) {
        // Accepts while 99 or fewer ids are stored, so the list holds at most 100; the limit
        // reuses MAX_MAX_LIFE.
        if (DungeonPlayerModel.MAX_MAX_LIFE < this.monsters.Count) {
            return false;
        }
        UnityEngine.Debug.Log("Add Defeat Monster:" + monsterId);
        monsters.Add(monsterId);
        return true;
    }
    #endregion

    public string GetLifesFormString() {
        // Example: life 7 of 20 gives "7,20".
        return string.Format("{0},{1}", this.life, this.maxLife);
    }

    public string GetItemsFormString() {
        string str = string.Empty;
        bool firstFlag = true;
        foreach (UserItemModel e in this.items) {
            if (!firstFlag) {
                str += ",";
            }
            // Lists item ids rather than user ids, newest first.
            str += e.itemId.ToString();
            firstFlag = false;
        }
        return str;
    }
    public string GetMonstersFormString() {
        string str = string.Empty;
        bool firstFlag = true;
        foreach (int i in this.monsters) {
            if (!firstFlag) {
                str += ",";
            }
            str += i.ToString();
            firstFlag = false;
        }
        return str;
    }

    public static DungeonPlayerModel Parse(string contents) {
        JSONObject json = new JSONObject(contents);
        DungeonPlayerModel model = new DungeonPlayerModel();
        model.life = JSONUtil.GetInt(json, "life");
        model.maxLife = JSONUtil.GetInt(json, "max_life");
        model.equipUserItemId = JSONUtil.GetInt(json, "equip_item_id");
        model.newItemId = JSONUtil.GetInt(json, "new_item_id");
        model.inventoryCount = JSONUtil.GetInt(json, "inventory");
        // items and monsters are optional and stay empty lists when absent.
        if (json.HasField("items")) {
            model.items = UserItemModel.ParseArray(json.GetField("items"));
        }
        if (json.HasField("monsters")) {
            model.monsters = JSONUtil.ParseIntList(json.GetField("monsters"));
        }
        return model;
    }
    public string ToJson() {
        JSONObject json = new JSONObject();
        json.AddField("life", this.life);
        json.AddField("max_life", this.maxLife);
        json.AddField("equip_item_id", this.equipUserItemId);
        json.AddField("new_item_id", this.newItemId);
        json.AddField("inventory", this.inventoryCount);
        json.AddField("items", UserItemModel.ToJsonArray(this.items));
        json.AddField("monsters", JSONUtil.ToIntArray(this.monsters));
        return json.ToString();
    }
    public void Debug() {
        UnityEngine.Debug.Log(this.ToJson());
    }
    public static bool Save(DungeonPlayerModel model) {
        string contents = CryptUtil.Encrypt(model.ToJson());
        return LocalDataUtil.Save(DUNGEON_PLAYER_KEY, contents);
    }
    public static DungeonPlayerModel Load() {
        string encodedContents = LocalDataUtil.Load(DUNGEON_PLAYER_KEY);
        if (encodedContents == null) {
            return null;
        }
        string contents = CryptUtil.Decrypt(encodedContents);
        return DungeonPlayerModel.Parse(contents);
    }
    public static bool Delete() {
        return LocalDataUtil.Delete(DUNGEON_PLAYER_KEY);
    }
}
