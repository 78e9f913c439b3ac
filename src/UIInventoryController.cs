/*
 * Lists the dungeon player's held items as numbered lines and acts on one chosen by that number;
 * Left and Right only forward to callbacks set by the owner. Init must run first, since every
 * action reads the player through the stored dungeon controller. Each action that changes the
 * player saves it and redraws the list, so the printed numbers stay in step with the held items.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The bag: lists the held items, and uses, equips or trashes one by its place in the list.
/// </summary>
public class UIInventoryController : MonoBehaviour {

	public delegate void OnClickCallback();

	[SerializeField]
	Text						list;
	[SerializeField]
	Text						capacity;
	[SerializeField]
	UICommonDialogController	dialog;

	DungeonController	dungeonController;
	OnClickCallback		leftCallback;
	OnClickCallback		rightCallback;

	public void Init(DungeonController dungeonController) {
		this.dungeonController = dungeonController;
		updateList();
	}

	public void SetOnLeftCallback(OnClickCallback callback) {
		leftCallback = callback;
	}

	public void SetOnRightCallback(OnClickCallback callback) {
		rightCallback = callback;
	}

	// UIInventoryController/Left/Button
	public void OnLeft() {
		if (leftCallback != null) {
			leftCallback();
		}
	}

	// UIInventoryController/Right/Button
	public void OnRight() {
		if (rightCallback != null) {
			rightCallback();
		}
	}

	private void updateList() {
		DungeonPlayerModel player = dungeonController.dungeonPlayer;
		UserItemModel equip = player.GetEquipUserItem();
		List<UserItemModel> items = player.GetItems();
		list.text = string.Empty;
		for (int i = 0; i < items.Count; i++) {
			ItemModel item = ItemModel.Create(items[i].itemId);
			// The number printed is the list index, so the first item shows as 0, and that index
			// is what OnUse, OnEquip and OnTrash take.
			list.text += string.Format("{0}：{1}【{2}】{3}\n", i, item.name, ItemModel.GetTypeText(item.type), items[i] == equip ? "（装備中）" : string.Empty);
		}
		// Held count over capacity, e.g. 3 held with room for 5 prints 3/5.
		capacity.text = string.Format("{0}/{1}", items.Count, player.GetInventoryCount());
	}

	/// <summary>
	/// The held item at index and its model, or null for a place past the list.
	/// </summary>
	private ItemModel getItem(int index, out UserItemModel userItem) {
		List<UserItemModel> items = dungeonController.dungeonPlayer.GetItems();
		// A place at or past Count gives null for both outputs, which every caller treats as
		// nothing to do.
		userItem = index < items.Count ? items[index] : null;
		return userItem == null ? null : ItemModel.Create(userItem.itemId);
	}

	// UIInventoryController/List/Use/Button
	public void OnUse(int index) {
		DungeonPlayerModel player = dungeonController.dungeonPlayer;
		UserItemModel userItem;
		ItemModel item = getItem(index, out userItem);
		if (item == null || !item.CanUse()) {
			return;
		}
		string message = item.GetUseString();
		message = message.Replace("{$name}", StringUtil.GetNameTag(dungeonController.GetPlayer().name));
		message = message.Replace("{$item}", StringUtil.GetGreenTag(item.name));
		BookItemModel book = item as BookItemModel;
		if (book != null) {
			message += "\n" + book.contents;
		}
		// Only consumed items apply their effects and leave the bag; any other item just shows its
		// message, though the player is still saved and the list redrawn.
		if (item.IsConsume()) {
			player.SetItemEffects(item.useEvents);
			// Removal goes by item id, not by this entry's place in the list.
			player.RemoveItem(userItem.itemId);
			dungeonController.UpdateHp();
			dungeonController.UpdateHeaderItem();
		}
		DungeonPlayerModel.Save(player);
		updateList();
		dialog.Init(message, null);
	}

	// UIInventoryController/List/Equip/Button: 装備中なら外す
	public void OnEquip(int index) {
		DungeonPlayerModel player = dungeonController.dungeonPlayer;
		UserItemModel userItem;
		ItemModel item = getItem(index, out userItem);
		if (item == null || !item.CanEquip()) {
			return;
		}
		// Choosing the equipped entry again unequips it; 0 is the id this code passes, together
		// with SetNoEquip, for no equipment.
		if (player.GetEquipUserItem() == userItem) {
			player.SetEquipItem(0);
			dungeonController.SetNoEquip();
		} else {
			player.SetEquipItem(userItem.id);
			dungeonController.SetEquip(item.sprite);
		}
		DungeonPlayerModel.Save(player);
		updateList();
	}

	// UIInventoryController/List/Trash/Button: 装備中は捨てない
	public void OnTrash(int index) {
		DungeonPlayerModel player = dungeonController.dungeonPlayer;
		UserItemModel userItem;
		ItemModel item = getItem(index, out userItem);
		// RemoveItem runs only once the type check passes, and a false result returns before
		// saving or redrawing.
		if (item == null || !item.CanTrash() || !player.RemoveItem(userItem.itemId)) {
			return;
		}
		dungeonController.UpdateHeaderItem();
		DungeonPlayerModel.Save(player);
		updateList();
	}
}
