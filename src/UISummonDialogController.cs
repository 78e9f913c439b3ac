using UnityEngine;

/// <summary>
/// Tells that a summon below full stamina needs an ad.
/// </summary>
public class UISummonDialogController : MonoBehaviour {

	[SerializeField]
	TownController	town;

	public void Init(int warning) {
		gameObject.SetActive(true);
	}

	// UISummonDialogController/OK/Button
	public void OnOK() {
		gameObject.SetActive(false);
		town.OnShowSummonAds();
	}

	// UISummonDialogController/NoWarning/Button: 次回から確認しない
	public void OnNoWarning() {
		PlayerPrefs.SetInt("summon_warning", 1);
		OnOK();
	}

	public void OnClose() {
		gameObject.SetActive(false);
	}
}
