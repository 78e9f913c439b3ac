/*
 * Holds character stats and attacks. Create clones an ally template chosen by class and writes the
 * player's name, thumbnail, class and personality onto it. CreateMonster clones a monster
 * template, using a default when the id has none. GetAttack maps a slot number to one of the six
 * attack fields.
 */
using UnityEngine;

public class CharacterObject : ScriptableObject {
	public string name;
	public string className;
	public string personarity;
	public CharacterType[] types;
	public Sprite thumbnail;
	public int hp;
	public int technical;
	public int intelligence;
	public int specialSkill;
	public int winTurn;
	public AttackModel attack1 = null;
	public AttackModel attack2 = null;
	public AttackModel attack3 = null;
	public AttackModel attack4 = null;
	public AttackModel attack5 = null;
	public AttackModel attack6 = null;
	public string[] damageSerif;

	public static CharacterObject Create(PlayerGetResponseModel model) {
		int classId = 1;
		// A classId outside 1..20 falls back to template 1, so both 0 and 25 load "Ally/1".
		if (1 <= model.classId && model.classId <= 20) {
			classId = model.classId;
		}
		string classPath = "Ally/" + classId;
		// Instantiate returns a copy, so writing the player's fields onto it leaves the loaded
		// asset unchanged.
		CharacterObject chara = GameObject.Instantiate(Resources.Load<CharacterObject>(classPath));

		chara.name = model.playerName;
		chara.thumbnail = ImageLoader.LoadCharacter(model.thumbnail);
		chara.className = model.className;
		chara.personarity = model.personalityName;

		return chara;
	}

	public static CharacterObject CreateMonster(int monsterId) {
		CharacterObject chara = Resources.Load<CharacterObject>("Monster/" + monsterId);
		if (chara == null) {
			chara = Resources.Load<CharacterObject>("Monster/_default");
		}
		return GameObject.Instantiate(chara);
	}

	public static CharacterObject CreatePlayerMock() {
		CharacterObject chara = GameObject.Instantiate(Resources.Load<CharacterObject>("Ally/0"));
		return chara;
	}

	/// <summary>
	/// Indices 0 to 4 map to attack1 through attack5; every other value, including negative ones or
	/// 9, returns attack6.
	/// </summary>
	public AttackModel GetAttack(int index) {
		if (index == 0) { return attack1; }
		if (index == 1) { return attack2; }
		if (index == 2) { return attack3; }
		if (index == 3) { return attack4; }
		if (index == 4) { return attack5; }
		return attack6;
	}
}
