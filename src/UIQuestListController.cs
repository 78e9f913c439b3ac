/*
 * Opens the quest panel and fetches the quests for the saved player from the configured host,
 * printing each as its index, name, floor count and difficulty. OnSelect takes that index and
 * hands the quest's id to the town controller. Init clears the list, so until the reply arrives
 * any selection does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The quests that the player can start; choosing one starts its dungeon.
/// </summary>
public class UIQuestListController : MonoBehaviour {

	public delegate void OnCloseCallback();

	[SerializeField]
	Text			list;

	TownController	town;
	OnCloseCallback	closeCallback;
	List<QuestListResponseModel> quests = new List<QuestListResponseModel>();

	public void Init(TownController town, OnCloseCallback callback) {
		this.town = town;
		closeCallback = callback;
		quests.Clear();
		list.text = string.Empty;
		gameObject.SetActive(true);

		ConfigObject config = ConfigObject.Load();
		WWW www = new WWW(string.Format("{0}/quest.list/{1}", config.host, AccountModel.Load().playerId));

		HttpConnection conn = new HttpConnection();
		conn.SetOnSuccessCallback(delegate(string contents) {
			if (ResponseModel.Parse(contents) != ResponseType.OK) {
				return;
			}
			JSONObject json = new JSONObject(contents);
			// The whole list is replaced, so the indexes printed below map straight to OnSelect.
			quests = QuestListResponseModel.Get(json.GetField("quest.list"));
			for (int i = 0; i < quests.Count; i++) {
				list.text += string.Format("{0}：{1}（{2}F）難易度{3}\n", i, quests[i].name_jp, quests[i].floor, quests[i].difficult);
			}
		});
		conn.SetOnFailedCallback(delegate(string error) {
			Debug.Log("UIQuestListController.Init error:" + error);
		});
		StartCoroutine(conn.Connect(www));
	}

	// UIQuestListController/List/Button
	public void OnSelect(int index) {
		// Indexes at or past the count are ignored.
		if (index < quests.Count) {
			town.OnSelectQuest(quests[index].id);
		}
	}

	public void OnClose() {
		gameObject.SetActive(false);
		if (closeCallback != null) {
			closeCallback();
		}
	}
}
