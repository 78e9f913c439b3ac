/*
 * In sets the bubble's text, places it in a grid cell, grows its scale from zero to one and starts
 * a coroutine that hides it after SHOW_TIME seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// A speech bubble of the town's ticker, placed on a 4x4 grid.
/// </summary>
public class UITweetDialogController : MonoBehaviour {

	private const float SHOW_TIME = 5.0f;
	private const int CELL_WIDTH = 160;
	private const int CELL_HEIGHT = 120;

	[SerializeField]
	Text			contents;

	/// <summary>
	/// The cell is offset from the anchor by 1.5 cells, so x=0, y=0 lands at (-240, 180) and x=3,
	/// y=3 at (240, -180).
	/// </summary>
	public void In(string text, int x, int y) {
		contents.text = text;
		gameObject.SetActive(true);
		((RectTransform)transform).anchoredPosition = new Vector2(CELL_WIDTH * (x - 1.5f), -CELL_HEIGHT * (y - 1.5f));
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "islocal", true, "time", 0.2f, "easeType", iTween.EaseType.easeOutBack));
		StartCoroutine(Out());
	}

	private IEnumerator Out() {
		yield return new WaitForSeconds(SHOW_TIME);
		gameObject.SetActive(false);
	}
}
