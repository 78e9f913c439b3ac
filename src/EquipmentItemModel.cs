/*
 * An item with six attack slots, picked by a 0-based index.
 */
using UnityEngine;

public class EquipmentItemModel : ItemModel {

    // 00_0000_0003
    // [攻撃]
    // やいば

    public AttackModel attack1;
    public AttackModel attack2;
    public AttackModel attack3;
    public AttackModel attack4;
    public AttackModel attack5;
    public AttackModel attack6;

    public EquipmentItemModel() {
    }

    /// <summary>
    /// Indexes 0 to 4 map to attack1 to attack5; any other value, including negative ones or 6 and
    /// above, returns attack6.
    /// </summary>
    public AttackModel GetAttack(int index) {
        if (index == 0) {
            return this.attack1;
        }
        if (index == 1) {
            return this.attack2;
        }
        if (index == 2) {
            return this.attack3;
        }
        if (index == 3) {
            return this.attack4;
        }
        if (index == 4) {
            return this.attack5;
        }
        return this.attack6;
    }

}
