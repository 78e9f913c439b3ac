/*
 * Describes one attack: a kind of effect, a number (param) and a line of dialogue, and combines a
 * body attack with an equipped weapon's attack. SumModel builds the combined attack, and
 * ToStatusStringWithEquip builds the matching preview text through the same order of cases. That
 * order is: a body skill wins, then an equip skill, then equip DamageTo or HealTo overrides, then
 * DamagePlus, DamageMultiply or HealPlus combine with a compatible body type. ToStatusString and
 * ToBattleString render a single attack as rich text with colour tags, and the battle text keeps a
 * {$target} placeholder.
 */
using UnityEngine;

[System.Serializable]
public class AttackModel {

    public enum EventType {
        None,           // なし
        DamagePlus,     // ダメージ + 2
        DamageMultiply, // ダメージ × 2
        DamageTo,       // ダメージ = 2
        HealPlus,       // 回復 + 2
        HealTo,         // 回復 = 2
        Skill,          // 必殺

    }

    public EventType type;
    /// <summary>
    /// Amount of the effect; a zero value is shown as a miss or a dodge in the text builders.
    /// </summary>
    public int param;

    [TextArea(2, 4)]
    public string serifJp;

    public AttackModel() {
    }

    /// <summary>
    /// Counts as damage only with a positive param, so a DamagePlus of 0, which the status text
    /// shows as a miss, is not a damage attack.
    /// </summary>
    public bool IsDamageType() {
        if ((type == EventType.DamagePlus || type == EventType.DamageMultiply || type == EventType.DamageTo)
            && 0 < param) {
            return true;
        }
        return false;
    }
    public bool IsHealType() {
        if ((type == EventType.HealPlus || type == EventType.HealTo)
            && 0 < param) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// パラメーターからステータスメッセージを作成.
    /// </summary>
    /// <returns>The status string.</returns>
    public string ToStatusString() {
        string contents = string.Empty;
        // Empty text is returned for any type not listed here.
        switch (type) {
            case EventType.None:
                // FALLTHROUGH
            case EventType.DamagePlus:
                // FALLTHROUGH
            case EventType.DamageTo:
                // None also reaches this branch through the fallthrough, hence the extra type
                // check.
                if (type == EventType.None || param == 0) {
                    contents = "<color=#888>ミス</color>";
                } else {
                    contents = string.Format("てきに<color=#f80>{0}</color>のダメージ", param);
                }
                break;
            case EventType.DamageMultiply:
                // DamageMultiply alone deals nothing, so it shows as a miss that notes the factor,
                // e.g. param 2 gives ミス(武器装備時×2).
                contents = string.Format("<color=#aaa>ミス(武器装備時×{0})</color>", param);
                break;
            case EventType.HealPlus:
                // FALLTHROUGH
            case EventType.HealTo:
                contents = string.Format("HPを<color=#0f8>{0}</color>回復", param);
                break;
            case EventType.Skill:
                contents = "スキル:";
                break;
        }
        return contents;
    }
    /// <summary>
    /// Preview text for this body attack combined with equip; it reads equip's type directly, so
    /// equip must not be null.
    /// </summary>
    public string ToStatusStringWithEquip(AttackModel equip) {
        if (this.type == EventType.Skill) {
            // 必殺技はスルー
            return this.ToStatusString();
        }
        if (equip.type == EventType.Skill) {
            // 攻撃メッセージが必殺技になる
            return "スキル:";
        }
        if (equip.type == EventType.DamageTo) {
            // イベント＝攻撃は上書き
            if (equip.param == 0) {
                if (this.type == EventType.DamagePlus && 0 < this.param) {
                    // A positive DamagePlus that the weapon overrides to zero shows the lost
                    // value, e.g. param 3 gives ミス(3→0).
                    return string.Format("<color=#888>ミス({0}→{1})</color>", this.param, 0);
                } else {
                    return "<color=#888>ミス</color>";
                }
            }
            return string.Format("てきに<color=#f80>{0}</color>のダメージ", equip.param);
        }
        if (equip.type == EventType.HealTo) {
            // 回復イベントは上書きする
            if (equip.param == 0) {
                return "<color=#888>ミス</color>";
            }
            return string.Format("HPを<color=#0f8>{0}</color>回復", equip.param);
        }
        if (equip.type == EventType.DamagePlus) {
            if (this.type == EventType.DamagePlus) {
                // Example: body DamagePlus 3 with equip DamagePlus 2 shows 5 followed by (3＋2); an
                // equip param of 0 falls back to the body's own text.
                int damage = this.param + equip.param;
                if (equip.param == 0) {
                    return this.ToStatusString();
                }
                return string.Format("てきに<color=#f80>{0}</color><color=#888>({1}＋{2})</color>のダメージ", 
                                     damage, this.param, equip.param);
            } else if (this.type == EventType.DamageMultiply) {
                // Example: body DamageMultiply 2 with equip DamagePlus 3 shows 6 followed by
                // (2×3).
                int damage = this.param * equip.param;
                if (equip.param == 0) {
                    return this.ToStatusString();
                }
                return string.Format("てきに<color=#f80>{0}</color><color=#888>({1}×{2})</color>のダメージ", 
                                     damage, this.param, equip.param);
            } else {
                return this.ToStatusString();
            }
        }
        if (equip.type == EventType.DamageMultiply) {
            if (this.type == EventType.DamagePlus) {
                // Example: body DamagePlus 4 with equip DamageMultiply 2 shows 8 followed by
                // (4×2).
                int damage = this.param * equip.param;
                if (equip.param == 0) {
                    return this.ToStatusString();
                }
                return string.Format("てきに<color=#f80>{0}</color><color=#888>({1}×{2})</color>のダメージ", 
                                     damage, this.param, equip.param);
            } else if (this.type == EventType.DamageMultiply) {
                // 多段掛け算するとびっくりなことになるのでミスと表記.
                return "<color=#888>ミス</color>";
            }
            return this.ToStatusString();
        }
        if (equip.type == EventType.HealPlus) {
            if (this.type == EventType.HealPlus) {
                // Example: body HealPlus 2 with equip HealPlus 1 shows a heal of 3 followed by
                // (2＋1).
                int heal = this.param + equip.param;
                if (equip.param == 0) {
                    return this.ToStatusString();
                }
                return string.Format("HPを<color=#0f8>{0}</color><color=#888>({1}＋{2})</color>回復", 
                                     heal, this.param, equip.param);
            }
            return this.ToStatusString();
        }
        // An equip of type None leaves the body's text unchanged.
        return this.ToStatusString();
    }
    /// <summary>
    /// 自分自身と装備を合算する処理.
    /// </summary>
    /// <returns>The model.</returns>
    /// <param name="body">自分自身</param>
    /// <param name="equip">武器</param>
    public static AttackModel SumModel(AttackModel body, AttackModel equip) {
        // The body and Skill cases return the passed object itself rather than a copy, so editing
        // such a result changes the caller's model.
        if (body.type == EventType.Skill) {
            // 必殺技はスルー
            return body;
        }
        if (equip.type == EventType.Skill) {
            // 装備が必殺技の場合は上書き
            return equip;
        }
        // The sum goes into a copy, so the weapon's own attack stays the same for the next roll.
        equip = (AttackModel)equip.MemberwiseClone();
        // DamageTo and HealTo replace the body's attack whatever its type, and only the body's
        // dialogue is kept.
        if (equip.type == EventType.DamageTo || equip.type == EventType.HealTo) {
            AttackModel ret = equip;
            ret.serifJp = body.serifJp;
            return ret;
        }
        if (equip.type == EventType.DamagePlus) {
            if (body.type == EventType.DamagePlus) {
                AttackModel ret = equip;
                // The result keeps the equip's type, e.g. body DamagePlus 3 with equip DamagePlus
                // 2 gives DamagePlus 5.
                ret.param = body.param + equip.param;
                ret.serifJp = body.serifJp;
                return ret;
            } else if (body.type == EventType.DamageMultiply) {
                AttackModel ret = equip;
                // Example: body DamageMultiply 2 with equip DamagePlus 3 gives a DamagePlus attack
                // of 6.
                ret.param = body.param * equip.param;
                ret.serifJp = body.serifJp;
                return ret;
            } else {
                // A heal or None body ignores a DamagePlus weapon.
                return body;
            }
        }
        if (equip.type == EventType.DamageMultiply) {
            // Body DamageMultiply with equip DamageMultiply is a miss, as the status text shows it.
            if (body.type == EventType.DamagePlus || body.type == EventType.DamageMultiply) {
                AttackModel ret = equip;
                // Example: body DamagePlus 4 with equip ×2 gives DamageMultiply 8, while two
                // multipliers give 0, which ToBattleString shows as a dodge.
                ret.param = body.type == EventType.DamagePlus ? body.param * equip.param : 0;
                ret.serifJp = body.serifJp;
                return ret;
            }
            return body;
        }
        if (equip.type == EventType.HealPlus) {
            if (body.type == EventType.HealPlus) {
                AttackModel ret = equip;
                ret.param = body.param + equip.param;
                ret.serifJp = body.serifJp;
                return ret;
            }
            return body;
        }
        // An equip of type None leaves the body attack as it is.
        return body;
    }

    /// <summary>
    /// Treats param as the final amount for all three damage kinds, unlike ToStatusString; a zero
    /// amount reads as the target dodging, and None yields empty text.
    /// </summary>
    public string ToBattleString() {
        string contents = string.Empty;
        switch (type) {
            case EventType.DamagePlus:
                // FALLTHROUGH
            case EventType.DamageMultiply:
                // FALLTHROUGH
            case EventType.DamageTo:
                if (param == 0) {
                    contents = "{$target}はひらりとかわした！";
                } else {
                    contents = "{$target}に<color=#f80>" + param + "</color>のダメージ！";
                }
                break;
            case EventType.HealPlus:
                // FALLTHROUGH
            case EventType.HealTo:
                contents = "自身のHPを<color=#0f8>" + param + "</color>回復！";
                break;
            case EventType.Skill:
                contents = "スキル:";
                break;
        }
        return contents;
    }
}
