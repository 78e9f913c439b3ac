/*
 * Toggles the dungeon menu and slides it horizontally between pages 800 units apart. The item and
 * option panels call back into OnLeft and OnRight, and the character panel is refreshed whenever
 * the menu reaches page -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDungeonMenuController : MonoBehaviour {

	[SerializeField]
	UICharacterDetailController		chara;		// 探索者ステータス
	[SerializeField]
	UIInventoryController			item;		// アイテム管理
	[SerializeField]
	UIDungeonOptionController		option;		// オプション画面
	
	int			page;
	
	private DungeonController dungeonController;
	
	public void Init(DungeonController dungeonController) {
		this.dungeonController = dungeonController;
		
		// Calling Init while the menu is open closes it, so one button both opens and closes the
		// menu.
		if (gameObject.activeSelf) {
			gameObject.SetActive(false);	// 表示されてたら消す
			return;
		}
		
		gameObject.SetActive(true);
		// Each opening resets to page 0 at x 0, matching the page-to-position mapping used by
		// OnLeft and OnRight.
		page = 0;
		transform.localPosition = new Vector3(0, 0);
		
		item.Init(dungeonController);	// アイテムを更新する
		// それぞれに＜や＞のコールバックを登録する
		item.SetOnLeftCallback(delegate() {
			OnLeft();
		});
		item.SetOnRightCallback(delegate() {
			OnRight();
		});
		
		option.SetOnLeftCallback(delegate() {
			OnLeft();
		});
		option.SetOnRetireCallback(delegate() {
			// Retiring from the option panel ends the quest with false.
			dungeonController.QuestEnd(false);
		});
	}
	
	public void OnLeft() {
		page--;
		// Page p slides to local x of -800 times p, so page -1 sits at x 800.
		iTween.MoveTo(gameObject, iTween.Hash("x", page * -1 * 800, "time", 0.2f, "islocal", true, "easeType", iTween.EaseType.easeOutQuart));
		if (page == -1) {	// 左のときだけ再計算
			chara.Init(dungeonController);
		}
	}

	public void OnRight() {
		page++;
		iTween.MoveTo(gameObject, iTween.Hash("x", page * -1 * 800, "time", 0.2f, "islocal", true, "easeType", iTween.EaseType.easeOutQuart));
		if (page == -1) {	// 左のときだけ再計算
			chara.Init(dungeonController);
		}
	}

	
}
