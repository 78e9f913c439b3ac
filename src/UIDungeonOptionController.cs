using UnityEngine;

/// <summary>
/// The menu's options page: back to the bag, or retire from the quest.
/// </summary>
public class UIDungeonOptionController : MonoBehaviour {

	public delegate void OnClickCallback();

	OnClickCallback	leftCallback;
	OnClickCallback	retireCallback;

	public void SetOnLeftCallback(OnClickCallback callback) {
		leftCallback = callback;
	}

	public void SetOnRetireCallback(OnClickCallback callback) {
		retireCallback = callback;
	}

	// UIDungeonOptionController/Left/Button
	public void OnLeft() {
		if (leftCallback != null) {
			leftCallback();
		}
	}

	// UIDungeonOptionController/Retire/Button
	public void OnRetire() {
		if (retireCallback != null) {
			retireCallback();
		}
	}
}
