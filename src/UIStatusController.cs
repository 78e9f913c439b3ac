/*
 * Fills two text fields from the saved player and explorer models and shows the panel, and OnClose
 * hides it again. Init must run first, because it stores the callback that OnClose calls after
 * hiding, and it loads both models anew on each call.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's figures and the explorer, if there is one.
/// </summary>
public class UIStatusController : MonoBehaviour {

	public delegate void OnCloseCallback();

	[SerializeField]
	Text			player;
	[SerializeField]
	Text			explorer;

	OnCloseCallback	closeCallback;

	public void Init(OnCloseCallback callback) {
		closeCallback = callback;

		UserPlayerResponseModel user = UserPlayerResponseModel.Load();
		player.text = string.Format("レート：{0}\nゴールド：{1}G\nスタミナ：{2}\n白：{3}　青：{4}　黒：{5}　赤：{6}　緑：{7}",
		                            user.rate, user.gold, user.stamina, user.white, user.blue, user.black, user.red, user.green);

		PlayerGetResponseModel model = PlayerGetResponseModel.Load();
		if (model == null) {
			explorer.text = "探索者はいません";
		} else {
			explorer.text = string.Format("{0}\nクラス：{1}\n性格：{2}\nレア度：{3}{4}",
			                              model.playerName, model.className, model.personalityName, model.rarityName, StringUtil.ToRarity(model.rarityId));
		}
		gameObject.SetActive(true);
	}

	public void OnClose() {
		gameObject.SetActive(false);
		// The callback is whatever Init stored, possibly null, so it is checked before the call.
		if (closeCallback != null) {
			closeCallback();
		}
	}
}
