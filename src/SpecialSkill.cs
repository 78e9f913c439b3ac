/*
 * Serializable skill data: name, description, effect type and two integer arguments whose meaning
 * depends on the type.
 */
using UnityEngine;

[System.Serializable]
public class SpecialSkill {

	public string name;
	public string description;
	public SpecialSkillType type;
	public int arg1;
	public int arg2;

	/// <summary>
	/// Values start at 1, so an unset field (0) matches no named type.
	/// </summary>
	public enum SpecialSkillType {
		BATTLE_DAMAGE = 1,
		BATTLE_HEAL = 2,
		BATTLE_MORE = 3,
		BATTLE_GUARD = 4,
		BATTLE_PREVENT = 5,
		BATTLE_REFLECT = 6,
		BATTLE_LIFELINK = 7,
		BATTLE_HEALKEEP = 8,
		INIT_COIN = 9,
		RESULT_COIN = 10,
		MONSTER_COIN = 11
	}
}
