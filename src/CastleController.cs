/*
 * Plays a numbered story as text pages with a typewriter reveal, then fades to black and loads the
 * Town scene. Awake picks the story number, loads its StoryObject, places the story's event prefab
 * under the events container and starts page 0. Each page runs the Run coroutine, which keeps the
 * next button disabled until the whole page is shown. OnNext, wired to that button, either
 * advances the page or, on the last page, starts Fade.
 */
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class CastleController : Controller
{
	private const float SLEEP_TIME = 0.02f;
	[SerializeField] private Button next;
	[SerializeField] private Text contents;
	[SerializeField] private GameObject castleField;
	[SerializeField] private Image fade;
	[SerializeField] private GameObject events;
	private int index = 0;
	/// <summary>
	/// Static, so a value set before this component's Awake selects the story; Awake overwrites it
	/// only when debugStory is positive.
	/// </summary>
	public static int story = 0;
	[SerializeField] private int debugStory;
	private StoryObject storyObject;

	void Awake () {
		if (0 < debugStory) {
			story = debugStory;
		}
		loadStory();
	}

	// Use this for initialization
	void Start () {
	}
	
	private void loadStory() {
		next.interactable = false;
		storyObject = StoryObject.Load(story);
		// 初期値
		GameObject eventObject = Instantiate(storyObject.eventObject);
		eventObject.transform.parent = events.transform;
		eventObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		index = 0;
		updateIndex();
	}

	private void updateIndex() {
		contents.text = string.Empty;
		next.interactable = false;
		StartCoroutine(Run());
	}

	public void OnNext() {
		// With 3 pages, index 2 is the last: 3 <= 2+1, so the fade starts instead of advancing.
		if (storyObject.story.Length <= (index+1)) {
			StartCoroutine(Fade());
		}
		else {
			index++;
			updateIndex();
		}
	}

	/// <summary>
	/// Reveals the page one character per step, waiting one fixed update per character, or 0.15
	/// seconds each while slow mode is on.
	/// </summary>
	private IEnumerator Run() {
		string tmp = storyObject.story[index];
		int len = tmp.Length;
		bool isTagClose = false;
		bool isSlow = false;
		int time = 0;
		for (int i = 0; i < len; ++i) {
			if (isSlow) {
				yield return new WaitForSeconds(0.15f);
			}
			else {
				if (0 <= time) {
					time = 0;
					yield return new WaitForFixedUpdate();
				}
				else {
					time += 1;
				}
			}
			// A "＊" toggles slow mode once the reveal has moved past it, so the characters after
			// it change speed.
			if (0 < i && tmp.Substring(i-1, 1) == "＊") {
				isSlow = !isSlow;
			}
			// Jumps i past a whole rich-text tag so a tag is never shown half-typed. After an
			// opening tag, "</color>" is appended to keep the partial text balanced. For example,
			// with "<color=red>ab" at i=0, IndexOf gives 10, so i becomes 11 and the text shows
			// "<color=red></color>".
			if (i < len-2 && tmp.Substring(i, 1) == "<") {
				isTagClose = tmp.Substring(i, 2) != "</";
				string rest = tmp.Substring(i);
				i += rest.IndexOf('>')+1;
			}
			contents.text = tmp.Substring(0, i);
			if (isTagClose) {
				contents.text += "</color>";
			}
		}
		// Sets the complete page, because the loop's last substring stops one character short.
		contents.text = tmp;
		next.interactable = true;
		yield return null;
	}

	/// <summary>
	/// Raises the overlay alpha from 0 to 0.9 over ten fixed updates, makes it opaque, then loads
	/// Town.
	/// </summary>
	private IEnumerator Fade() {
		fade.enabled = true;
		for (int i=0; i<10; ++i) {
			fade.color = new Color(0, 0, 0, 0.1f * i);
			yield return new WaitForFixedUpdate();
		}
		fade.color = new Color(0, 0, 0, 1.0f);
		SceneLoader.Load("Town");
		yield return null;
	}
}
