/*
 * Debug buttons that send two requests to the server, built from the configured host and the saved
 * player id. One is a GET of the quest list; the other is a POST ending a dungeon with fixed form
 * values. Each builds a WWW request, registers success and failure callbacks on an HttpConnection
 * and runs its Connect coroutine on this component, logging the replies.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugConnectController : MonoBehaviour {
	public void OnQuestList() {
		ConfigObject config = ConfigObject.Load();
		AccountModel account = AccountModel.Load();
		string url = string.Format("{0}/quest.list/{1}", config.host, account.playerId);
		WWW w = new WWW(url);
		
		HttpConnection connection = new HttpConnection();
		connection.SetOnSuccessCallback((string contents) => {
			Debug.Log("DebugConnectController.OnQuestList.contents:" + contents);
			// Only a reply whose status parses as OK is read into quest models; the resulting list
			// is not used afterwards.
			if (ResponseModel.Parse(contents) == ResponseType.OK) {
				JSONObject json = new JSONObject(contents);
				List<QuestListResponseModel> ret = QuestListResponseModel.Get(json.GetField("quest.list"));
			}
		});
		connection.SetOnFailedCallback((string error) => {
			Debug.Log ("error:" + error);
		});
		StartCoroutine(connection.Connect(w));
	}

	public void OnDungeonEnd() {
		ConfigObject config = ConfigObject.Load();
		AccountModel account = AccountModel.Load();
		// The two 1s fill the last two path segments, giving host/dungeon.end/playerId/1/1/.
		string url = string.Format("{0}/dungeon.end/{1}/{2}/{3}/", config.host, account.playerId, 1, 1);
		WWWForm form = new WWWForm();
		form.AddField("life", "10");
		form.AddField("items", "3,4,5,6,7");
		form.AddField("monsters", "4,5,6,7");
		form.AddField("switches", "6,7");
		// Passing a form makes WWW send a POST instead of a GET.
		WWW w = new WWW(url, form);
		
		HttpConnection connection = new HttpConnection();
		connection.SetOnSuccessCallback((string contents) => {
			Debug.Log("DebugConnectController.OnDungeonEnd.contents:" + contents);
			if (ResponseModel.Parse(contents) == ResponseType.OK) {
				Debug.Log("OK");
			}
		});
		connection.SetOnFailedCallback((string error) => {
			Debug.Log ("error:" + error);
		});
		StartCoroutine(connection.Connect(w));
	}
}
