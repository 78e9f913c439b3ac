/*
 * Opens the news panel, clears it, and fetches the news list from the configured host through an
 * HttpConnection coroutine run on this object. On an OK reply each item is appended as date and
 * title, then its decoded contents and a blank line.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The news from the server, newest first as the server lists them.
/// </summary>
public class UINewsListController : MonoBehaviour {

	public delegate void OnCloseCallback();

	[SerializeField]
	Text			list;

	OnCloseCallback	closeCallback;

	public void Init(OnCloseCallback callback) {
		closeCallback = callback;
		list.text = string.Empty;
		// Activated before the coroutine starts, since Unity will not start one on an inactive
		// object.
		gameObject.SetActive(true);

		ConfigObject config = ConfigObject.Load();
		WWW www = new WWW(config.host + "/news.list");

		HttpConnection conn = new HttpConnection();
		conn.SetOnSuccessCallback(delegate(string contents) {
			if (ResponseModel.Parse(contents) != ResponseType.OK) {
				return;
			}
			JSONObject json = new JSONObject(contents);
			foreach (NewsListResponseModel news in NewsListResponseModel.Get(json.GetField("news.list"))) {
				list.text += string.Format("{0}　{1}\n{2}\n\n", news.date, news.title, StringUtil.DecodeEscape(news.contents));
			}
		});
		conn.SetOnFailedCallback(delegate(string error) {
			Debug.Log("UINewsListController.Init error:" + error);
		});
		StartCoroutine(conn.Connect(www));
	}

	public void OnClose() {
		gameObject.SetActive(false);
		if (closeCallback != null) {
			closeCallback();
		}
	}
}
