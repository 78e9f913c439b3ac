/*
 * Plays header feedback animations: a half-second position shake, and a pulse that scales to 110
 * percent and eases back.
 */
using UnityEngine;

public class UIHeaderController : MonoBehaviour {

	private float			d;

	void Start () {
	}
	
	public void Shake() {
		iTween.ShakePosition(gameObject, iTween.Hash("x", 10, "y", 10, "islocal", true, "time", 0.5f));
	}
	public void Heal() {
		gameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1);
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "islocal", true, "time", 0.3f));
	}

}
