/*
 * Holds the experience, gold, defeated ids and item ids a battle yields; a new instance leaves
 * both lists null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バトル報酬.
/// </summary>
public class BattleReward {
    public int exp;
    public int gold;
    public List<int> defeatIds;
    public List<int> items;

    public BattleReward() {
    }
    public static BattleReward Create(CharacterObject character) {
        BattleReward battleReward = new BattleReward();
        return battleReward;
    }
}
