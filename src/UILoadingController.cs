using UnityEngine;

/// <summary>
/// Overlay shown while a request is in flight.
/// </summary>
public class UILoadingController : MonoBehaviour {

	public void Init() {
		gameObject.SetActive(true);
	}

	public void Quit() {
		gameObject.SetActive(false);
	}
}
