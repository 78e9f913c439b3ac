/*
 * An item definition kept as a Unity ScriptableObject asset under Resources/Item and named by its
 * numeric id. Create loads the asset for an id, falls back to Item/0 when none exists, and returns
 * an instantiated copy, so changes to it leave the asset untouched. The type decides whether the
 * item can be equipped, used, consumed or thrown away. useEvents supply the lines that
 * GetUseString appends.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemModel : ScriptableObject {
    public enum ItemType {
        CONSUMABLE,  // 消費アイテム
        EQUIPMENT,   // 装備
        TREASURE,    // 大事な物
        BOOK,        // 本
        OTHER        // その他
    }

    #region Item Param
    public ItemType type;
    public Sprite sprite;
    /// <summary>
    /// new hides Object.name, so the display name is a separate serialized field.
    /// </summary>
    public new string name;

    [TextArea(4, 4)]
    public string description;

    [TextArea]
    public string[] getMessage;

    public List<ItemEvent> useEvents = new List<ItemEvent>();
    /// <summary>
    /// Gathered from every held item by DungeonPlayerModel.GetBattleEffects.
    /// </summary>
    public List<ItemEvent> hasEvents = new List<ItemEvent>();
    #endregion

    public ItemModel() {
    }

    public static ItemModel Create(int itemId) {
        ItemModel model = Resources.Load<ItemModel>("Item/" + itemId);
        if (model == null) {
            model = Resources.Load<ItemModel>("Item/0");
        }
        return GameObject.Instantiate<ItemModel>(model);
    }
    public static string GetTypeText(ItemType type) {
        switch (type) {
            case ItemType.CONSUMABLE:
                return "消費";
            case ItemType.EQUIPMENT:
                return "武器";
            case ItemType.TREASURE:
                return "だいじなもの";
            case ItemType.BOOK:
                return "読み物";
            default:
                return "その他";
        }
    }
    public bool CanEquip() {
        return this.type == ItemType.EQUIPMENT;
    }
    public bool CanUse() {
        return this.type == ItemType.CONSUMABLE || this.type == ItemType.BOOK;
    }
    public bool IsConsume() {
        return this.type == ItemType.CONSUMABLE;
    }
    public bool CanTrash() {
        // 大事なものは捨てられない.
        return this.type != ItemType.TREASURE;
    }
    public string GetUseString() {
        string str = string.Empty;
        if (this.type == ItemType.CONSUMABLE) {
            // The {$name} and {$item} placeholders are left for the caller to fill.
            str += "{$name}は{$item}をつかった。\n";
        } else if (this.type == ItemType.BOOK) {
            str += "{$name}は{$item}を読んだ。\n";
        }
        bool firstFlag = true;
        // Event messages follow the header, separated by newlines.
        foreach (ItemEvent e in this.useEvents) {
            if (!firstFlag) {
                str += "\n";
            }
            firstFlag = false;
            str += e.GetUseMessage();
        }
        return str;
    }


}
