using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result of a quest; next goes to the story of a new episode, else back to the town.
/// </summary>
public class UIQuestClearController : MonoBehaviour {

	[SerializeField]
	Text			title;
	[SerializeField]
	Text			contents;

	DungeonResultResponseModel	result;

	public void Init(string name, bool isClear, DungeonResultResponseModel result) {
		this.result = result;
		title.text = isClear ? "＊クエストクリア＊" : "＊クエスト失敗＊";
		contents.text = string.Format(isClear ? "{0}はクエストをクリアした！" : "{0}はクエストに失敗した..", name)
			+ string.Format("\n\nHPボーナス：{0}\nアイテムボーナス：{1}\nモンスターボーナス：{2}\nイベントボーナス：{3}\n合計：{4}G\n\n白：{5}　青：{6}　黒：{7}　赤：{8}　緑：{9}",
			                result.lifeBonus, result.itemBonus, result.monsterBonus, result.eventBonus, result.total,
			                result.white, result.blue, result.black, result.red, result.green);
		gameObject.SetActive(true);
	}

	// UIQuestClearController/Next/Button
	public void OnNext() {
		if (0 < result.episode) {
			CastleController.story = result.episode;
			SceneLoader.Load("Castle");
		} else {
			SceneLoader.Load("Town");
		}
	}
}
