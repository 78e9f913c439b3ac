/*
 * Shows the item popup after an item event: Init resets the window, then Success or Failed fills a
 * message, optionally types a slow rummaging line and swaps the event art for an opened box, pops
 * the window in and types the rest. The next button becomes usable only after all text is shown,
 * and OnSelect hands control back to the dungeon so held events resume.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DungeonItemContoller : MonoBehaviour
{
	private const float SLEEP_TIME = 0.02f;

	[SerializeField]
	public Image window;
	[SerializeField]
	public Image thumbnail;
	[SerializeField]
	public Text contents;
	[SerializeField]
	public Text type;
	[SerializeField]
	public Button next;

	[SerializeField]
	private DungeonController dungeonController;
	[SerializeField]
	private GameObject openTreasureBoxPrefab;

	private ItemModel item;
	private string templateMessage;

	/// <summary>
	/// Exclamations; one is picked at random for the "{$serif}" tag.
	/// </summary>
	public string[] Serif = {"ラッキー", "やったぜ", "うひょー", "超ラッキー", "ばんざーい"};

	void Awake()
	{
		// The Text component's authored text is kept as the success template before it gets
		// overwritten.
		templateMessage = contents.text;
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void Init(ItemModel model, bool isImmidiate, bool isSuccess)
	{
		Debug.Log ("DungeonItemContoller.Init");
		item = model;
		thumbnail.sprite = item.sprite;
		type.text = ItemModel.GetTypeText (item.type);

		// The window starts at zero scale so the later iTween grows it in; next stays hidden and
		// unclickable meanwhile.
		window.transform.localScale = new Vector3 (0, 0, 0);
		next.gameObject.GetComponent<Text>().enabled = false;
		next.interactable = false;
		gameObject.SetActive (true);

		if (isSuccess) {
			StartCoroutine (Success (isImmidiate));
		} else {
			StartCoroutine (Failed (isImmidiate));
		}
	}

	private IEnumerator Success(bool isImmidiate)
	{
		string tmp = templateMessage;
		contents.text = string.Empty;
		// セリフタグ置き換え
		tmp = tmp.Replace ("{$serif}", Serif [RandomUtils.getInt (0, Serif.Length)]);
		// getMessage is optional: a random entry fills the tag when present, otherwise the tag is
		// removed.
		if (item.getMessage != null && 0 < item.getMessage.Length) {
			tmp = tmp.Replace ("{$message}", item.getMessage [RandomUtils.getInt (0, item.getMessage.Length)]);
		} else {
			tmp = tmp.Replace ("{$message}", string.Empty);
		}
		tmp = tmp.Replace ("{$item}", item.name);
		tmp = tmp.Replace ("{$name}", dungeonController.GetPlayer ().name);

		// Unless immediate, a rummaging line goes in front, to be typed first.
		if (!isImmidiate) {
			tmp = "\n<color=#f80>＊ガサゴソ..＊</color>\n\n" + tmp;
		}

		// １文字ずつ表示する
		int len = tmp.Length;
		bool isTagClose = false;
		int con = 0;
		if (!isImmidiate) {
			for (int i = 0; i < len; i++) {
				// This loop types only the prefix at 0.15 s a character: it stops at the first
				// closing tag, the prefix's own "</color>", and con records where the rest begins.
				// In immediate mode it is skipped and con stays 0.
				if (i < len - 2 && tmp.Substring (i, 1) == "<") {
					isTagClose = tmp.Substring (i, 2) != "</";
					string rest = tmp.Substring (i);
					i += rest.IndexOf ('>') + 1;
					if (!isTagClose) {
						contents.text = tmp.Substring (0, i);
						con = i;
						break;
					}
				}

				contents.text = tmp.Substring (0, i);
				if (isTagClose) {
					contents.text += "</color>";
				}
				yield return new WaitForSeconds (0.15f);
			}
			dungeonController.AddEventObject(openTreasureBoxPrefab);
		}

		// 本文を表示しきった後の処理
		yield return new WaitForSeconds (0.2f);
		// The window scales in over 0.3 s; the 0.4 s wait lets it finish before typing resumes.
		iTween.ScaleTo (window.gameObject, iTween.Hash ("x", 1f, "y", 1f, "time", 0.3f, "easeType", "easeOutBack"));
		yield return new WaitForSeconds (0.4f);

		for (int i = con; i < len; i++) {
			if (i < len - 2 && tmp.Substring (i, 1) == "<") {
				isTagClose = tmp.Substring (i, 2) != "</";
				string rest = tmp.Substring (i);
				i += rest.IndexOf ('>') + 1;
			}

			contents.text = tmp.Substring (0, i);
			if (isTagClose) {
				contents.text += "</color>";
			}
			yield return new WaitForSeconds (SLEEP_TIME);
		}

		// The button turns on only once every character is shown.
		next.gameObject.GetComponent<Text>().enabled = true;
		next.interactable = true;
		contents.text = tmp;
	}

	private IEnumerator Failed(bool isImmidiate)
	{
		// Same flow as Success with a fixed message; its prefix has one fewer line break.
		string tmp = "<color=#8f0>{$item}</color>みつけた！\n\n..がアイテム袋はいっぱいだった。\n{$name}はあきらめて先に進むことにした..";
		contents.text = string.Empty;
		tmp = tmp.Replace ("{$item}", item.name);
		tmp = tmp.Replace ("{$name}", dungeonController.GetPlayer ().name);

		if (!isImmidiate) {
			tmp = "\n<color=#f80>＊ガサゴソ..＊</color>\n" + tmp;
		}

		// １文字ずつ表示する
		int len = tmp.Length;
		bool isTagClose = false;
		int con = 0;
		if (!isImmidiate) {
			for (int i = 0; i < len; i++) {
				if (i < len - 2 && tmp.Substring (i, 1) == "<") {
					isTagClose = tmp.Substring (i, 2) != "</";
					string rest = tmp.Substring (i);
					i += rest.IndexOf ('>') + 1;
					if (!isTagClose) {
						contents.text = tmp.Substring (0, i);
						con = i;
						break;
					}
				}
				
				contents.text = tmp.Substring (0, i);
				if (isTagClose) {
					contents.text += "</color>";
				}
				yield return new WaitForSeconds (0.15f);
			}
			dungeonController.AddEventObject(openTreasureBoxPrefab);
		}
		
		// 本文を表示しきった後の処理
		yield return new WaitForSeconds (0.2f);
		iTween.ScaleTo (window.gameObject, iTween.Hash ("x", 1f, "y", 1f, "time", 0.3f, "easeType", "easeOutBack"));
		yield return new WaitForSeconds (0.4f);

		for (int i = con; i < len; i++) {
			if (i < len - 2 && tmp.Substring (i, 1) == "<") {
				isTagClose = tmp.Substring (i, 2) != "</";
				string rest = tmp.Substring (i);
				i += rest.IndexOf ('>') + 1;
			}
			
			contents.text = tmp.Substring (0, i);
			if (isTagClose) {
				contents.text += "</color>";
			}
			yield return new WaitForSeconds (SLEEP_TIME);
		}
		
		next.gameObject.GetComponent<Text>().enabled = true;
		next.interactable = true;
		contents.text = tmp;
	}

	public void OnSelect(int i)
	{
		// Held events resume before the popup hides.
		dungeonController.OnPopState ();
		gameObject.SetActive (false);
	}
}
