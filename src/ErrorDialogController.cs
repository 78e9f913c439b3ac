/*
 * Popup that shows a title and message with a scale-in; on OK it hides itself, or quits the app
 * for maintenance and version-up responses.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ErrorDialogController : Controller
{
	[SerializeField]
	private Image window;
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text contents;
	[SerializeField]
	private Button okButton;

	private ResponseType type = ResponseType.FAIL;

	public void Init()
	{
		Init ("通信エラーが発生しました。\n時間をおいて、もしくは電波の良い所に移動して再度通信を行ってください。");
	}

	public void Init(ResponseType type)
	{
		// The type is stored first so OnClick knows whether to quit; these branches call the
		// two-string Init, which leaves it unchanged.
		this.type = type;
		if (type == ResponseType.MAINTENANCE) {
			Init("＊メンテナンス＊", "現在メンテナンス中となります。\n時間をおいて再度通信を行ってください。");
		} else if(type == ResponseType.VERSION_UP) {
			// Android users are pointed to Google Play, others to the App Store.
			if(PlatformUtil.IsAndroid()) {
				Init("＊バージョンアップ＊", "新しいバージョンのアプリを確認しました。\nGoogle Playから新しいアプリへ\nアップデートしてください。");
			} else {
				Init("＊バージョンアップ＊", "新しいバージョンのアプリを確認しました。\nApp Storeから新しいアプリへ\nアップデートしてください。");
			}
		} else {
			Init("通信エラーが発生しました。\n時間をおいて、もしくは電波の良い所に移動して再通信を行ってください。");
		}
	}

	public void Init(string contentsStr)
	{
		// A plain error only hides, whatever the dialog showed before.
		this.type = ResponseType.FAIL;
		Init ("＊エラー＊", contentsStr);
	}

	public void Init(string titleStr, string contentsStr)
	{
		gameObject.SetActive (true);
		title.text = titleStr;
		contents.text = contentsStr;

		// Scale is reset to zero on each show, so the window grows in from nothing.
		window.transform.localScale = Vector3.zero;
		iTween.ScaleTo(window.gameObject, iTween.Hash (
			"x", 1f, "y", 1f, "islocal", true, "time", 0.2f, "easeType", "easeOutBack"));
		
		// Only this show's listener stays, so one press calls OnClick once.
		okButton.onClick.RemoveAllListeners();
		okButton.onClick.AddListener(() => {
			OnClick ();
		});
	}

	public void OnClick()
	{
		if (type == ResponseType.MAINTENANCE || type == ResponseType.VERSION_UP) {
			Application.Quit ();
		} else {
			gameObject.SetActive (false);
			Debug.Log ("ErrorDialogController.OnClick()");
		}
	}
}
