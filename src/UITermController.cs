using UnityEngine;

/// <summary>
/// Terms of use, shown before a new guest account is registered.
/// </summary>
public class UITermController : MonoBehaviour {

	TitleController title;

	public void Init(TitleController title) {
		this.title = title;
		gameObject.SetActive(true);
	}

	// UITermController/Terms/Button
	public void OnTerms() {
		BrowserConnector.Terms();
	}

	// UITermController/Agree/Button
	public void OnAgree() {
		gameObject.SetActive(false);
		title.OnUserRegister();
	}
}
