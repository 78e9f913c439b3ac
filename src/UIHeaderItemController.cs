using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The header's bag: the equipped weapon's icon, the bag-full mark, and the button that opens the menu.
/// </summary>
public class UIHeaderItemController : MonoBehaviour {

	[SerializeField]
	Image			equip;
	[SerializeField]
	Graphic			full;
	[SerializeField]
	Button			button;

	public void SetEquip(Sprite sprite) {
		equip.sprite = sprite;
		equip.enabled = true;
	}

	public void SetNoItem() {
		equip.enabled = false;
	}

	public void SetIsFull(bool isFull) {
		full.enabled = isFull;
	}

	public void SetEnabled(bool isEnabled) {
		button.interactable = isEnabled;
	}
}
