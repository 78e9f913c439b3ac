/*
 * An effect attached to an item, with a type and a string parameter that is converted to an
 * integer when used. IsBarrier tests whether a hit is blocked, either by attack index or by
 * comparing the damage with the parameter. GetUseMessage builds the rich-text line shown when the
 * effect applies.
 */
using System;
using UnityEngine;

/// <summary>
/// 装備品の追加攻撃, ユーザー所有アイテムの効果どちらでも使う.
/// </summary>
[Serializable]
public class ItemEvent {

    public ItemEventType type;
    public string param;

    public ItemEvent() {
    }

    /// <summary>
    /// バリア系のパラメーターをCheckする.
    /// </summary>
    /// <returns><c>true</c>, ダメージがバリアされる場合, <c>false</c> それ以外.</returns>
    /// <param name="index">Index.</param>
    /// <param name="damage">Damage.</param>
    public bool IsBarrier(int index, int damage) {
        int val = Converter.ToInt(this.param);
        if (this.type == ItemEventType.BarrierIndex) {
            // BarrierIndex blocks only the attack at the index equal to the parameter.
            return val == index;
        }
        if (this.type == ItemEventType.BarrierValueEqual) {
            return val == damage;
        }
        if (this.type == ItemEventType.BarrierValueMore) {
            // Blocks damage at or above the parameter, e.g. param 3 blocks 3 and 5;
            // BarrierValueLess below blocks damage at or below it.
            return val <= damage;
        }
        if (this.type == ItemEventType.BarrierValueLess) {
            return damage <= val;
        }
        return false;
    }

    /// <summary>
    /// 拾った時のメッセージを取得する.
    /// </summary>
    /// <returns>The use message.</returns>
    public string GetUseMessage() {
        int val = Converter.ToInt(this.param);
        switch (this.type) {
            case ItemEventType.Heal:
                return string.Format("HPが<color=\"#8f0\">{0}</color>回復した！\n", val);
            case ItemEventType.ChangePow:
                // The sign only picks the wording, so -2 shows 2 with the "down" text.
                int cval = Mathf.Abs(val);
                return string.Format("最大HPが<color=\"#8f0\">{0}</color>{1}\n", 
                                     cval, val >= 0 ? "あがった！" : "さがった..");
            case ItemEventType.ChangeTec:
            case ItemEventType.ChangeInt:
            case ItemEventType.Message:
                // These types show the raw param text as their message.
                return this.param;
        }
        return string.Empty;
    }
}
