/*
 * Shows a message popup with a pop-in scale animation and runs the given callback, if any, when it
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICommonDialogController : MonoBehaviour {

	public delegate void OnCloseCallback();

	[SerializeField]
	Image			window;
	[SerializeField]
	Text			contents;
	[SerializeField]
	Button			closeButton;
	
	OnCloseCallback	closeCallback;
	
	public void Init(string message, OnCloseCallback callback) {
		contents.text = message;
		
		closeCallback = callback;
		
		gameObject.SetActive(true);
		// Starting at zero scale lets the window grow to full size over 0.2 seconds with a slight
		// overshoot.
		window.transform.localScale = Vector3.zero;
		iTween.ScaleTo(window.gameObject, iTween.Hash("x", 1, "y", 1, "islocal", true, "time", 0.2f, "easeType", iTween.EaseType.easeOutBack));
		
	}
	public void OnClose() {
		// The callback runs before the dialog hides, and a null callback is skipped.
		if (closeCallback != null) {
			closeCallback();
		}
		
		gameObject.SetActive(false);
	}
}
