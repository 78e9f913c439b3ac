/*
 * Fills two texts from the dungeon's player and its saved model: a status block, then one line per
 * attack slot. With a weapon equipped, each slot's line pairs the attack with the weapon's attack
 * in the same slot.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The explorer's status and six attacks, combined with the equipped weapon's.
/// </summary>
public class UICharacterDetailController : MonoBehaviour {

	[SerializeField]
	Text			status;
	[SerializeField]
	Text			attacks;

	public void Init(DungeonController dungeonController) {
		CharacterObject player = dungeonController.GetPlayer();
		DungeonPlayerModel model = dungeonController.dungeonPlayer;
		status.text = string.Format("{0}\nクラス：{1}\n性格：{2}\nHP：{3}/{4}",
		                            player.name, player.className, player.personarity, model.GetLife(), model.GetMaxLife());

		EquipmentItemModel equip = model.GetEquipItem();
		attacks.text = string.Empty;
		for (int i = 0; i < 6; i++) {
			AttackModel attack = player.GetAttack(i);
			string text = equip == null ? attack.ToStatusString() : attack.ToStatusStringWithEquip(equip.GetAttack(i));
			// Slots 0 to 5 are printed as 1 to 6.
			attacks.text += string.Format("{0}：{1}\n", i + 1, text);
		}
	}
}
