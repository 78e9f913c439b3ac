/*
 * Runs a dungeon screen: it restores or creates the player and floor state, builds the current
 * room, picks the room's active scenario event, types its text out character by character and then
 * shows up to three choices. Choices and boot events go through doEvents and doEvent, which change
 * life, items, switches and the room section, reload the page, or open the battle and item popups.
 * An event that opens a popup stops its list, and the remaining events wait in keepEvents until
 * OnPopState replays them. QuestEnd and QuestNext call the server to close the quest or fetch the
 * next floor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class DungeonController : RootController
{
	private const float SLEEP_TIME = 0.02f;
	/// <summary>
	/// Vertical gap between choice labels; loadPage stacks the choices upward from a fixed bottom
	/// position using this step.
	/// </summary>
	private const int SELECT_HEIGHT = 90;

	[SerializeField]
	private GameObject field;
	[SerializeField]
	private GameObject eventObject;
	[SerializeField]
	private Text name;
	[SerializeField]
	private Text hp;
	[SerializeField]
	private Text maxHp;
	[SerializeField]
	private Text contents;
	[SerializeField]
	private Text[] selects;

	[SerializeField]
	private UnityEngine.UI.Image fadeField;
	[SerializeField]
	private DungeonBattleController battleState;
	[SerializeField]
	private DungeonItemContoller itemState;
	[SerializeField]
	private UIDungeonMenuController menu;
	[SerializeField]
	private UIQuestClearController questClear;
	[SerializeField]
	private UIHeaderController header;
	[SerializeField]
	private UIHeaderItemController headerItem;

	protected CharacterObject player;
	public DungeonPlayerModel dungeonPlayer;
	public DungeonFloorModel dungeonFloor;
	private RoomObject currentRoom;
	private ScenarioModel currentScenario;

	/// <summary>
	/// Page id for the next event room; only a positive value overrides the room model's own param,
	/// and -1 means none is pending.
	/// </summary>
	protected int nextLoadPage = -1;
	/// <summary>
	/// Incremented by each Run, so an older Run can tell that a newer one has started.
	/// </summary>
	private int runCount = 0;

	/// <summary>
	/// Events left over after one that opened a popup; OnPopState replays them once the popup
	/// closes.
	/// </summary>
	private List<EventObject> keepEvents = new List<EventObject>();

	public CharacterObject GetPlayer()
	{
		return player;
	}

	public void SetEquip(Sprite sprite)
	{
		headerItem.SetEquip(sprite);
	}

	public void SetNoEquip()
	{
		headerItem.SetNoItem();
	}

	public void UpdateHeaderItem()
	{
		headerItem.SetIsFull(dungeonPlayer.IsFullItem());
	}

	void Awake()
	{
		player = CharacterObject.Create(PlayerGetResponseModel.Load());
		dungeonPlayer = DungeonPlayerModel.Load();
		// No saved dungeon player exists, so a fresh one is built from the loaded character.
		if (dungeonPlayer == null) {
			dungeonPlayer = new DungeonPlayerModel();
			dungeonPlayer.Init(player);
		}
		dungeonFloor = DungeonFloorModel.Load();
		if (dungeonFloor == null) {
			dungeonFloor = new DungeonFloorModel();
			dungeonFloor.Init(FloorResponseModel.Load(), true);
		} else {
			// A saved floor keeps its progress but takes the latest floor response.
			dungeonFloor.SetFloor(FloorResponseModel.Load());
		}
	}

	// Use this for initialization
	protected void Start ()
	{
		this.name.text = player.name;
		UpdateHp();
		UpdateHeaderItem();
		UserItemModel equipItem = dungeonPlayer.GetEquipUserItem();
		if (equipItem != null) {
			ItemModel item = ItemModel.Create(equipItem.itemId);
			SetEquip(item.sprite);
		}
		// The first load builds the room and fades in from black.
		loadPage (true);
	}

	// Update is called once per frame
	void Update()
	{
	}

	protected void loadPage(bool isInit)
	{
		// All three choices are hidden and made unclickable until Run finishes typing and turns
		// back on the ones that have text.
		for (int i = 0; i < 3; i++) {
			this.selects [i].enabled = false;
			this.selects [i].gameObject.GetComponent<UnityEngine.UI.Button> ().interactable = false;
		}
		// Only a full load rebuilds the room; Next and Jump keep the same room and just move to
		// another section.
		if (isInit) {
			RoomModel model = dungeonFloor.GetCurrentRoomModel ();

			if (model.type == RoomType.EVENT) {
				// An event room opens the page set by Move when nextLoadPage is positive, else the
				// room model's param.
				int id = 0 < nextLoadPage ? nextLoadPage : model.param;
				currentRoom = RoomObject.Create(id);

			} else if(model.type == RoomType.MONSTER) {
				currentRoom = RoomObject.CreateMonster();

			} else if(model.type == RoomType.ITEM) {
				currentRoom = RoomObject.CreateItem();
			}
		}

		// A room with a prefab replaces everything under field; a room without one leaves the
		// previous art in place.
		if (currentRoom.roomPrefab != null) {
			foreach (Transform child in field.transform) {
				GameObject.Destroy (child.gameObject);
			}

			RoomController roomController = RoomController.Load(currentRoom.roomPrefab);
			roomController.transform.parent = field.transform;
			roomController.transform.localPosition = new Vector3 (0, 0, 0);
		}

		// Picks the first event, from the saved section on, whose conditions all pass; if none
		// passes, the last one checked is used. Example: section 1 with four events, where event 1
		// fails and event 2 passes, gives index 2.
		int section = dungeonFloor.GetSection ();
		int index = section;
		for (int i = section; i < currentRoom.events.Count; i++) {
			bool result = true;
			foreach (RoomEventCondition condition in currentRoom.events[i].conditions) {
				switch (condition.type) {
				case RoomEventCondition.Type.DONE:
					// DONE with "1" needs the room already reached, with "0" needs it not yet
					// reached; any other arg fails.
					bool isReachRoom = dungeonFloor.GetIsReachRoom ();
					if (isReachRoom && condition.arg == "1") {

					} else if(!isReachRoom && condition.arg == "0") {

					} else {
						result = false;
					}
					break;
				case RoomEventCondition.Type.NONE:
					// NONE always fails, so the search moves past this event unless it is the last
					// one.
					result = false;
					break;
				case RoomEventCondition.Type.RANDOM:
					Debug.Log (System.String.Format ("Check Random {0}<{1}", dungeonFloor.GetCurrentRoomModel ().rand, Converter.ToInt(condition.arg)));
					// RANDOM passes when the room's rand is below the arg: rand 25 with arg "30"
					// passes, rand 30 does not.
					if (dungeonFloor.GetCurrentRoomModel ().rand < Converter.ToInt (condition.arg)) {

					} else {
						result = false;
					}
					break;
				case RoomEventCondition.Type.SWITCH_ON:
					if (!dungeonFloor.FindSwitch (condition.arg)) {
						result = false;
					} else {
						Debug.Log ("Find switch:" + condition.arg);
					}
					break;
				case RoomEventCondition.Type.SWITCH_OFF:
					if (dungeonFloor.FindSwitch (condition.arg)) {
						result = false;
					}
					break;
				case RoomEventCondition.Type.HAVE_ITEM:
					// HAVE_ITEM reads the arg as an item id.
					int itemId = Converter.ToInt (condition.arg);
					if (!dungeonPlayer.HaveItem (itemId)) {
						result = false;
					}
					break;
				}
			}
			index = i;
			if (result) {
				break;
			}
		}
		// Section and both models are saved right after the pick, so a later load resumes from
		// this section.
		dungeonFloor.SetSection (index);
		DungeonPlayerModel.Save (dungeonPlayer);
		DungeonFloorModel.Save (dungeonFloor);
		currentScenario = currentRoom.events [index];


		// Event art is cleared on the room's first event or when the new event brings its own
		// prefab; otherwise the previous event's art stays.
		if (index == 0 || currentScenario.eventPrefab != string.Empty) {
			RemoveEventObjects();
		}
		if (currentScenario.eventPrefab != string.Empty) {
			EventController eventController = EventController.Load (currentScenario.eventPrefab);
			if(eventController != null) {
				eventController.SetParam(currentScenario.eventParam);
				eventController.transform.parent = eventObject.transform;
				eventController.transform.localPosition = new Vector3 (0, 0, 0);
			}
			// In monster rooms, a monster event shows the thumbnail of the monster whose id is the
			// room's param, loaded from Resources under "Monster/".
			MonsterEventController monster = eventController != null ? eventController.GetComponent<MonsterEventController>() : null;
			if (monster != null && dungeonFloor.GetCurrentRoomModel ().type == RoomType.MONSTER) {
				int monsterId = dungeonFloor.GetCurrentRoomModel ().param;
				CharacterObject monsterObject = Resources.Load<CharacterObject> ("Monster/" + monsterId);
				monster.SetSprite(monsterObject.thumbnail);
			}
		}

		// タグを展開
		string tmp = currentScenario.contents;
		// name here is the Text field holding the player name set in Start.
		tmp = tmp.Replace ("{$name}", StringUtil.GetNameTag (name.text));
		contents.text = tmp;

		// 選択肢の高さ調整
		int selectCount = currentScenario.selects.Count;
		// Choices are laid out from the bottom up, so with up to three choices the last sits at
		// -500: three choices go at -320, -410 and -500, a single one at -500. Unused slots are
		// emptied and moved to 0.
		int selectPos = -590;
		selectPos += SELECT_HEIGHT * selectCount;
		for (int i = 0; i < 3; i++) {
			if (i < selectCount) {
				selects [i].text = "【" + currentScenario.selects [i].label + "】";
				selects [i].rectTransform.anchoredPosition = new Vector2 (0, selectPos);
				selectPos -= SELECT_HEIGHT;
			} else {
				selects [i].text = string.Empty;
				selects [i].rectTransform.anchoredPosition = new Vector2 (0, 0);
			}
		}

		// contents now holds the full text; Run takes it back and reveals it.
		StartCoroutine (Run(isInit));
	}

	public void RemoveEventObjects() {
		foreach (Transform child in eventObject.transform) {
			GameObject.Destroy(child.gameObject);
		}
	}

	private IEnumerator Run(bool isInit)
	{
		// Each Run takes a new number; the choice loop at the end compares it with runCount.
		int run = ++runCount;
		string tmp = this.contents.text;
		contents.text = string.Empty;

		int len = tmp.Length;
		bool isTagClose = false;
		bool isSlow = false;
		int time = 0;

		// 最初だけ黒からフェードイン
		if (isInit) {
			// Alpha steps 1.0, 0.9 … 0 every 0.02s.
			for (int i = 10; 0 <= i; i--) {
				this.fadeField.color = new Color (0, 0, 0, 0.1f * i);
				yield return new WaitForSeconds (SLEEP_TIME);
			}
		}

		// １文字ずつ表示する
		for (int i = 0; i < len; i++) {
			if (isSlow) {
				yield return new WaitForSeconds(0.15f);
			} else if (0 <= time) {
				time = 0;
				yield return new WaitForSeconds(SLEEP_TIME);
			} else {
				time++;
			}

			// A full-width asterisk flips slow mode from the next character on, so text between a
			// pair of them reveals at 0.15 s a character instead of SLEEP_TIME.
			if (0 < i && tmp.Substring (i - 1, 1) == "＊") {
				isSlow = !isSlow;
			}

			// A tag is skipped whole so it never shows half-typed: i jumps past its '>', e.g. 12
			// places for "<color=#f80>". An opening tag sets isTagClose, and "</color>" is
			// appended until the closing tag is passed, keeping the rich text balanced.
			if (i < len - 2 && tmp.Substring (i, 1) == "<") {
				isTagClose = tmp.Substring (i, 2) != "</";
				string rest = tmp.Substring (i);
				i += rest.IndexOf ('>') + 1;
			}
			contents.text = tmp.Substring (0, i);
			if (isTagClose) {
				contents.text += "</color>";
			}
		}

		// 本文を表示しきった後の処理
		contents.text = tmp;
		// Boot events run only after the text is fully shown; they may load another page, whose own
		// Run then enables its choices, so this one stops.
		doEvents (currentScenario.bootEvents);

		// Choices keep the text set in loadPage; the battle option tag is filled from the room's
		// rand just before each one appears, 0.01 s apart.
		for (int i = 0; i < 3 && run == runCount; i++) {
			if (selects [i].text != string.Empty) {
				selects [i].text = selects [i].text.Replace("{$battle.option}", getBattleOption(dungeonFloor.GetCurrentRoomModel ().rand));
				selects [i].enabled = true;
				selects [i].gameObject.GetComponent<UnityEngine.UI.Button> ().interactable = true;
				yield return new WaitForSeconds (0.01f);
			}
		}
	}

	/// <summary>
	/// Maps rand to a battle option label in bands of ten: below 10 gives the first label, 30 to 39
	/// the fourth, and 70 or more the last.
	/// </summary>
	private string getBattleOption(int rand) {
		if (rand < 10) {
			return "おそいかかる";
		} else if (rand < 20) {
			return "いしをなげる";
		} else if (rand < 30) {
			return "よいしょする";
		} else if (rand < 40) {
			return "おおごえをだす";
		} else if (rand < 50) {
			return "ちょうはつする";
		} else if (rand < 60) {
			return "ばかにする";
		} else if (rand < 70) {
			return "くすぐる";
		} else {
			return "ようすをみる";
		}
	}

	public void OnSelect(int index)
	{
		Debug.Log ("select : " + index);
		// An index past the current choices is ignored.
		if (index >= currentScenario.selects.Count) {
			return;
		}
		doEvents (currentScenario.selects [index].events);
	}

	public void OnMenu()
	{
		menu.Init (this);
	}

	public void OnPopState()
	{
		// The list is copied and cleared first because replaying may hit another popup event,
		// which adds its own leftovers to keepEvents.
		List<EventObject> tmp = new List<EventObject> ();
		foreach (EventObject e in keepEvents) {
			tmp.Add (e);
		}
		keepEvents.Clear ();
		if (0 < tmp.Count) {
			doEvents(tmp);
		}

		headerItem.SetEnabled (true);
	}

	public void DamageHp(int point)
	{
		// Zero or negative amounts are ignored, so no shake or redraw happens.
		if (point < 1) {
			return;
		}

		header.Shake ();

		dungeonPlayer.SetLife (dungeonPlayer.GetLife () - point);
		UpdateHp();
	}

	public void HealHp(int point)
	{
		if (point < 1) {
			return;
		}

		dungeonPlayer.SetLife (dungeonPlayer.GetLife () + point);
		UpdateHp();
	}

	public void UpdateHp()
	{
		hp.text = dungeonPlayer.GetLife ().ToString ();
		maxHp.text = dungeonPlayer.GetMaxLife () .ToString ();

		// At zero life or below the header item is disabled; the next doEvent then ends the quest
		// as failed.
		if (dungeonPlayer.GetLife () <= 0) {
			headerItem.SetEnabled(false);
		}
	}

	/// <summary>
	/// Runs events in order until one returns true (a battle or an item popup); every event after
	/// it is held in keepEvents for OnPopState.
	/// </summary>
	private void doEvents(List<EventObject> events)
	{
		bool isBreak = false;
		if (events.Count <= 0) {
			return;
		}
		foreach (EventObject e in events) {
			if (isBreak) {
				keepEvents.Add (e);
			} else {
				isBreak = doEvent (e.type, e.param);
			}
		}
	}

	public bool doEvent(EventType type, string param)
	{
		// Params are trimmed and lower-cased, so direction letters and switch names match
		// regardless of case.
		param = param.Trim ().ToLower ();
		bool isBreak = false;

		// A dead player ends the quest as failed before any event runs, whatever its type.
		if (dungeonPlayer.GetLife () <= 0) {
			QuestEnd(false);
			return false;
		}

		switch (type) {
		case EventType.Move:
			// Move takes a direction letter, with "b" stepping back, or else a page id for the
			// next event room, which also resets the section to 0; both paths rebuild the room.
			if (DirectionUtil.IsDirection (param)) {
				if (param == "b") {
					nextLoadPage = -1;
					dungeonFloor.MoveBack ();
				} else {
					Direction direction = DirectionUtil.ToDirection (param);
					nextLoadPage = -1;
					dungeonFloor.Move (direction);
				}
			} else {
				int id = Converter.ToInt (param);
				nextLoadPage = id;
				dungeonFloor.SetSection (0);
			}
			loadPage (true);
			break;
		case EventType.Next:
			// Next and Jump reload without rebuilding the room, so the event search restarts from
			// the new section.
			dungeonFloor.SetSection (dungeonFloor.GetSection () + 1);
			loadPage (false);
			break;
		case EventType.Jump:
			int section = Converter.ToInt (param);
			dungeonFloor.SetSection (section);
			loadPage (false);
			break;
		case EventType.DamageHp:
			// Unlike DamageHp and HealHp, these cases apply any amount, including zero or
			// negative.
			dungeonPlayer.SetLife (dungeonPlayer.GetLife () - Converter.ToInt (param));
			UpdateHp ();
			header.Shake();
			break;
		case EventType.HealHp:
			dungeonPlayer.SetLife (dungeonPlayer.GetLife () + Converter.ToInt (param));
			UpdateHp ();
			header.Heal();
			break;
		case EventType.Battle:
		case EventType.BattleOption:
			// Battles stop the event list; a param of 0 means the monster id is the room's param.
			// BattleOption also passes the room's rand.
			isBreak = true;
			int monst = Converter.ToInt (param);
			if (monst == 0) {
				monst = dungeonFloor.GetCurrentRoomModel().param;
			}

			// バトル開始
			Debug.Log("Battle Start :" + monst);
			headerItem.SetEnabled (false);
			if (type == EventType.BattleOption) {
				battleState.InitWithOption (player, dungeonPlayer, monst, dungeonFloor.GetCurrentRoomModel().rand);
			} else {
				battleState.Init (player, dungeonPlayer, monst);
			}
			battleState.gameObject.SetActive (true);
			break;
		case EventType.SwitchOn:
			dungeonFloor.SwitchOn(param);
			break;
		case EventType.Done:
			dungeonFloor.SetIsReachRoom(true);
			break;
		case EventType.GetItem:
		case EventType.GetItemImmediate:
			// Item events stop the list too; a param of 0 means the room's param is the item id.
			// AddItem's result picks the success or failure message, and GetItemImmediate skips
			// the rummaging intro.
			isBreak = true;
			int itemId = Converter.ToInt (param);
			if (itemId == 0) {
				itemId = dungeonFloor.GetCurrentRoomModel().param;
			}

			ItemModel item = ItemModel.Create(itemId);
			if(item != null) {
				bool result = dungeonPlayer.AddItem(itemId);
				headerItem.SetEnabled (false);
				UpdateHeaderItem();
				itemState.Init(item, type == EventType.GetItemImmediate, result);
			}
			break;
		case EventType.UseItem:
			int use = Converter.ToInt (param);
			dungeonPlayer.RemoveItem (use);
			UpdateHeaderItem();
			break;
		case EventType.MaxHp:
			int hp = Converter.ToInt (param);
			dungeonPlayer.AddMaxLife(hp);
			UpdateHp ();
			break;
		case EventType.QuestClear:
			QuestEnd (true);
			break;
		case EventType.QuestNotClear:
			QuestEnd (false);
			break;
		case EventType.NextFloor:
			QuestNext ();
			break;
		}

		return isBreak;
	}

	public void QuestEnd(bool isClear)
	{
		// Posts life, items, monsters and switches to host/dungeon.end/playerId/questId/flag,
		// where the flag is 1 for a clear and 0 otherwise.
		loading.Init ();
		headerItem.SetEnabled (false);

		ConfigObject config = ConfigObject.Load ();
		AccountModel account = AccountModel.Load ();
		FloorResponseModel floor = FloorResponseModel.Load();
		var url = string.Format ("{0}/dungeon.end/{1}/{2}/{3}", config.host, account.playerId, floor.questId, isClear ? 1 : 0);
		WWWForm form = new WWWForm();
		form.AddField("lifes", dungeonPlayer.GetLifesFormString());
		form.AddField("items", dungeonPlayer.GetItemsFormString());
		form.AddField("monsters", dungeonPlayer.GetMonstersFormString());
		form.AddField("switches", dungeonFloor.GetSwitchesFormString());

		Debug.Log ("lifes:" + dungeonPlayer.GetLifesFormString());
		Debug.Log ("items:" + dungeonPlayer.GetItemsFormString());
		Debug.Log ("monst:" + dungeonPlayer.GetMonstersFormString());
		Debug.Log ("switc:" + dungeonFloor.GetSwitchesFormString());

		var www = new WWW(url, form);

		HttpConnection connection = new HttpConnection ();
		connection.SetOnSuccessCallback ((string contents) => {
			// On an OK response the saved user player is replaced, the dungeon result is parsed,
			// and the saved dungeon player, floor and player data are deleted before the clear
			// screen opens.
			if(ResponseModel.Parse(contents) == ResponseType.OK) {
				JSONObject json = new JSONObject (contents);
				UserPlayerResponseModel model = UserPlayerResponseModel.Parse (json.GetField ("user.player"));
				UserPlayerResponseModel.Save (model);

				DungeonResultResponseModel result = DungeonResultResponseModel.Parse(json.GetField ("dungeon.result"));

				DungeonPlayerModel.Delete();
				DungeonFloorModel.Delete();
				PlayerGetResponseModel.Delete();

				Debug.Log("contents" + contents);
				headerItem.SetEnabled (false);
				loading.Quit();
				questClear.Init(player.name, isClear, result);
			} else {
				// A non-OK response and a network failure both hide loading and show the generic
				// error dialog.
				Debug.Log("error result:" + contents);
				loading.Quit();
				errorDialog.Init ();
			}
		});
		connection.SetOnFailedCallback ((string error) => {
			Debug.Log("failed :" + error);
			loading.Quit();
			errorDialog.Init ();
		});
		StartCoroutine (connection.Connect (www));
	}

	public void QuestNext()
	{
		loading.Init ();
		headerItem.SetEnabled (false);

		ConfigObject config = ConfigObject.Load ();
		AccountModel account = AccountModel.Load ();
		FloorResponseModel floor = FloorResponseModel.Load();
		// Asks host/dungeon.next/playerId/questId/floor for the next floor with a plain request.
		var url = string.Format ("{0}/dungeon.next/{1}/{2}/{3}", config.host, account.playerId, floor.questId, floor.floor);

		var www = new WWW(url);

		HttpConnection connection = new HttpConnection ();
		connection.SetOnSuccessCallback ((string contents) => {
			if(ResponseModel.Parse(contents) == ResponseType.OK) {
				JSONObject json = new JSONObject (contents);

				// On OK the new floor replaces the saved one and the floor model is re-initialised
				// with false, not the true used in Awake; loadPage(true) then builds its current
				// room.
				FloorResponseModel nextFloor = FloorResponseModel.Parse (json.GetField ("floor"));
				FloorResponseModel.Save(nextFloor);
				nextLoadPage = -1;
				dungeonFloor.Init(nextFloor, false);
				// The header item was disabled at the start, so it is re-enabled in every outcome.
				headerItem.SetEnabled (true);
				loading.Quit();
				loadPage(true);
			} else {
				loading.Quit();
				errorDialog.Init ();
				headerItem.SetEnabled (true);
			}
		});
		connection.SetOnFailedCallback ((string error) => {
			Debug.Log("error:" + error);
			loading.Quit();
			errorDialog.Init ();
			headerItem.SetEnabled (true);
		});
		StartCoroutine (connection.Connect (www));
	}

	/// <summary>
	/// Replaces the current event art with a copy of go at the event origin; the item popup uses
	/// this for the opened box.
	/// </summary>
	public void AddEventObject(GameObject go)
	{
		foreach (Transform child in eventObject.transform) {
			GameObject.Destroy(child.gameObject);
		}
		if (currentScenario.eventPrefab != null) {
			GameObject g = GameObject.Instantiate(go);
			g.transform.parent = eventObject.transform;
			g.transform.localPosition = new Vector3 (0, 0, 0);
		}
	}
}
