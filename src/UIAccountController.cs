using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Account takeover: shows the saved account and takes the id and password of another one.
/// </summary>
public class UIAccountController : MonoBehaviour {

	[SerializeField]
	TitleController		title;
	[SerializeField]
	Text				current;
	[SerializeField]
	InputField			targetId;
	[SerializeField]
	InputField			targetPassword;

	public void Init() {
		AccountModel account = AccountModel.Load();
		if (account == null) {
			current.text = "アカウントはまだありません";
		} else {
			current.text = string.Format("ID：{0}\nPassword：{1}", account.playerId, account.password);
		}
		targetId.text = string.Empty;
		targetPassword.text = string.Empty;
		gameObject.SetActive(true);
	}

	// UIAccountController/Check/Button
	public void OnCheck() {
		title.OnUserCheck(Converter.ToInt(targetId.text), targetPassword.text);
	}

	public void OnClose() {
		gameObject.SetActive(false);
	}
}
