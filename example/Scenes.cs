/*
 * Builds every scene in code: Register pairs each scene name with a builder, and each builder
 * creates named objects under a root Canvas, puts the game's controllers on root objects of their
 * own, then sets their serialized fields by reflection and hooks buttons to controller methods.
 * Closed panels start inactive and carry the Panel marker. Their place in the hierarchy decides
 * which earlier controls they cover once opened. The object names are what the host's click and
 * type commands match and what its screen lines print.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each scene built in code as its scene file would hold it: the objects, their texts, and the
/// serialized fields and button listeners wired as the editor would wire them.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Each name is paired with the method that builds that scene; Program's first load uses
		// Title unless a scene name is given on its command line.
		SceneRunner.Register("Title", Title);
		SceneRunner.Register("Castle", Castle);
		SceneRunner.Register("Town", Town);
		// The lambda discards the returned controller, so this builder takes the same no-argument,
		// no-result shape as the others.
		SceneRunner.Register("Dungeon", () => Dungeon<DungeonController>());
		// DebugDungeon runs here, once, and returns the builder, so every load of DebugDungeon
		// wires these same values, including the same items list instance.
		SceneRunner.Register("DebugDungeon", DebugDungeon(2, 30, new List<int> { 1, 2, 5 }, 5));
		SceneRunner.Register("Debug", DebugScene);
	}

	static GameObject Node(string name, GameObject parent = null, bool active = true)
	{
		GameObject o = new GameObject(name);
		if (parent != null) {
			// The parent is set before SetActive, so activeInHierarchy follows the parent: a child
			// of a closed panel stays hidden even though its own flag is on.
			o.transform.parent = parent.transform;
		}
		o.SetActive(active);
		return o;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		// Every component gets an object of its own, named after it, so host commands and screen
		// lines can tell them apart.
		return Node(name, parent, active).AddComponent<T>();
	}

	/// <summary>Marks a full-screen panel: while it is open, it stops touches on what is drawn before it.</summary>
	public class Panel : MonoBehaviour
	{
	}

	/// <summary>A closed panel, drawn over what comes before it in the hierarchy.</summary>
	static T Over<T>(string name, GameObject canvas) where T : Component
	{
		// Created inactive, so the panel stays closed until its controller opens it; being added
		// after earlier canvas children puts it later in the order that the host's covered check
		// walks.
		T panel = Add<T>(name, canvas, false);
		panel.gameObject.AddComponent<Panel>();
		return panel;
	}

	static Text Text(string name, GameObject parent, string text = "")
	{
		Text t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>A button with its label on the same object.</summary>
	static Button Button(string name, GameObject parent, string label, UnityAction onClick)
	{
		// Label and Button share one object, so the name that the click command matches is the
		// name printed beside the label on screen.
		Button button = Text(name, parent, label).gameObject.AddComponent<Button>();
		// A null action adds no listener here, as for ErrorOK and the Explorer button.
		if (onClick != null) {
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	/// <summary>Sets serialized fields by name, as the inspector does.</summary>
	static T Wire<T>(T target, params (string name, object value)[] fields)
	{
		foreach ((string name, object value) in fields) {
			FieldInfo field = null;
			// Walks from the runtime type up through its base types, because DeclaredOnly finds
			// only fields declared on each type itself, private ones included; a name that no type
			// declares walks past object to a null type and throws.
			for (Type t = target.GetType(); field == null; t = t.BaseType) {
				field = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			// SetValue throws when the value does not fit the field's type, so each value must
			// match the declared field, such as an Image[] for staminas.
			field.SetValue(target, value);
		}
		return target;
	}

	/// <summary>The loading overlay and error dialog that every RootController uses.</summary>
	static void Overlays(GameObject canvas, RootController root)
	{
		// Overlays runs last in each builder that calls it, so Loading and ErrorDialog come after
		// every other canvas child and cover all of them when open.
		UILoadingController loading = Over<UILoadingController>("Loading", canvas);
		Text("LoadingText", loading.gameObject, "通信中...");
		ErrorDialogController error = Over<ErrorDialogController>("ErrorDialog", canvas);
		Image window = Add<Image>("ErrorWindow", error.gameObject);
		Wire(error, ("window", window), ("title", Text("ErrorTitle", window.gameObject)),
			("contents", Text("ErrorContents", window.gameObject)), ("okButton", Button("ErrorOK", window.gameObject, "OK", null)));
		Wire(root, ("loading", loading), ("errorDialog", error));
	}

	static void Title()
	{
		GameObject canvas = Node("Canvas");
		// The controller sits on its own root object outside the canvas, so no panel ever covers
		// it.
		TitleController title = Add<TitleController>("TitleController");
		Text("TitleText", canvas, "＊ダンジョン探索＊");
		// Listeners are method groups on controllers made above, so each controller must exist
		// before its buttons.
		Button("StartButton", canvas, "はじめる", title.OnStart);
		Button("AccountButton", canvas, "アカウント引き継ぎ", title.OnAccount);

		// Term comes after StartButton and AccountButton, so while it is open the host refuses
		// clicks on them but takes TermButton and AgreeButton, which are drawn after Term.
		UITermController term = Over<UITermController>("Term", canvas);
		Text("TermText", term.gameObject, "はじめる前に利用規約をお読みください。\n同意いただけたら、はじめましょう。");
		Button("TermButton", term.gameObject, "利用規約", term.OnTerms);
		Button("AgreeButton", term.gameObject, "同意してはじめる", term.OnAgree);

		UIAccountController account = Over<UIAccountController>("Account", canvas);
		// The host's type command fills these fields by the names AccountId and AccountPassword.
		Wire(account, ("title", title), ("current", Text("AccountCurrent", account.gameObject)),
			("targetId", Add<InputField>("AccountId", account.gameObject)),
			("targetPassword", Add<InputField>("AccountPassword", account.gameObject)));
		Button("AccountCheck", account.gameObject, "引き継ぐ", account.OnCheck);
		Button("AccountClose", account.gameObject, "とじる", account.OnClose);

		// The title controller is wired only after both of its panels are built.
		Wire(title, ("account", account), ("term", term));
		Overlays(canvas, title);
	}

	static void Castle()
	{
		GameObject canvas = Node("Canvas");
		CastleController castle = Add<CastleController>("CastleController");
		// The field is a root object apart from the canvas, with Events created beneath it.
		GameObject field = Node("CastleField");
		Text contents = Text("Story", canvas);
		Button next = Button("NextButton", canvas, "▼", castle.OnNext);
		Image fade = Add<Image>("Fade", canvas);
		// Disabled from the start, so the screen lists no fade until the controller turns it on.
		fade.enabled = false;
		Wire(castle, ("next", next), ("contents", contents), ("castleField", field), ("fade", fade), ("events", Node("Events", field)));
	}

	/// <summary>A closed dialog with a text and a close button.</summary>
	static T Dialog<T>(string name, GameObject canvas, Action<T> close) where T : Component
	{
		T dialog = Over<T>(name, canvas);
		// The close action receives the dialog itself, so one lambda such as d => d.OnClose()
		// serves every dialog type.
		Button(name + "Close", dialog.gameObject, "とじる", () => close(dialog));
		return dialog;
	}

	static void Town()
	{
		GameObject canvas = Node("Canvas");
		TownController town = Add<TownController>("TownController");
		Text gold = Text("Gold", canvas);
		Image[] staminas = new Image[3];
		// Stamina0 to Stamina2, each with its StaminaUsed text beneath; the whole array is wired
		// as staminas.
		for (int i = 0; i < staminas.Length; i++) {
			staminas[i] = Add<Image>("Stamina" + i, canvas);
			Text("StaminaUsed" + i, staminas[i].gameObject, "－");
		}

		// Empty label, so the screen skips it and shows only the explorer's child objects.
		Button explorer = Button("Explorer", canvas, string.Empty, null);
		Image thumbnail = Add<Image>("Thumbnail", explorer.gameObject);
		Text message = Text("ExplorerMessage", explorer.gameObject, "{$name}がダンジョンへの出発を待っています。");
		Button move = Button("DungeonButton", explorer.gameObject, "ダンジョンへ出発", town.OnSelectDungeon);
		Image offExplorer = Add<Image>("NoExplorer", canvas);
		Text offText = Text("NoExplorerText", offExplorer.gameObject, "探索者がいません。\n召喚してください。");

		Button summon = Button("SummonButton", canvas, "召喚", town.OnSelectSummon);
		// RandomSummonButton shares the summon button's object.
		summon.gameObject.AddComponent<RandomSummonButton>();
		Button news = Button("NewsButton", canvas, "お知らせ", town.OnSelectNews);
		Button("StatusButton", canvas, "ステータス", town.OnSelectShop);
		NendUnityPlugin.AD.NendAdBanner nend = Add<NendUnityPlugin.AD.NendAdBanner>("NendBanner", canvas);
		Text("NendText", nend.gameObject, "［広告］");

		UITweetDialogController[] tweets = new UITweetDialogController[2];
		for (int i = 0; i < tweets.Length; i++) {
			// Tweet dialogs start inactive but carry no Panel marker, so while open they block no
			// clicks.
			tweets[i] = Add<UITweetDialogController>("Tweet" + i, canvas, false);
			Wire(tweets[i], ("contents", Text("TweetText" + i, tweets[i].gameObject)));
		}
		Wire(Add<TweetController>("TweetController"), ("tweetDialog", tweets));

		UIQuestListController quests = Dialog<UIQuestListController>("QuestList", canvas, d => d.OnClose());
		Wire(quests, ("list", Text("QuestListText", quests.gameObject)));
		UINewsListController newsList = Dialog<UINewsListController>("NewsList", canvas, d => d.OnClose());
		Wire(newsList, ("list", Text("NewsListText", newsList.gameObject)));
		UIStatusController status = Dialog<UIStatusController>("Status", canvas, d => d.OnClose());
		Wire(status, ("player", Text("StatusPlayer", status.gameObject)), ("explorer", Text("StatusExplorer", status.gameObject)));
		UISummonDialogController summonDialog = Dialog<UISummonDialogController>("SummonDialog", canvas, d => d.OnClose());
		Wire(summonDialog, ("town", town));
		Text("SummonText", summonDialog.gameObject, "スタミナが3つそろっていないので、\n広告を見てから召喚します。");
		Button("SummonOK", summonDialog.gameObject, "OK", summonDialog.OnOK);
		Button("SummonNoWarning", summonDialog.gameObject, "次回から表示しない", summonDialog.OnNoWarning);

		Wire(town, ("newsList", newsList), ("questList", quests), ("summonDialog", summonDialog),
			("shopList", Add<UIShopListController>("ShopList", canvas, false)), ("status", status),
			("newsButton", news), ("summonButton", summon), ("moveButton", move), ("onExplorerButton", explorer),
			("offExplorerImage", offExplorer), ("offExplorerText", offText), ("explorerMessage", message),
			("nend", nend), ("gold", gold), ("staminas", staminas), ("thumbnail", thumbnail));
		Overlays(canvas, town);
	}

	/// <summary>Three choices of the same kind, each calling select with its place.</summary>
	static Text[] Selects(string name, GameObject parent, Action<int> select)
	{
		Text[] selects = new Text[3];
		for (int i = 0; i < selects.Length; i++) {
			// Copy of i: the lambdas would otherwise share the one loop variable, and after the
			// loop every choice would call select(3).
			int index = i;
			selects[i] = Button(name + i, parent, string.Empty, () => select(index)).GetComponent<Text>();
		}
		return selects;
	}

	/// <summary>
	/// Generic, so the debug dungeon gets the same layout with its DebugDungeonController subclass,
	/// whose inherited private fields Wire still reaches by walking base types.
	/// </summary>
	static T Dungeon<T>() where T : DungeonController
	{
		GameObject canvas = Node("Canvas");
		T dungeon = Add<T>("DungeonController");
		Text contents = Text("Contents", canvas);
		Text[] selects = Selects("Select", canvas, dungeon.OnSelect);
		Image fade = Add<Image>("Fade", canvas);

		DungeonBattleController battle = Over<DungeonBattleController>("Battle", canvas);
		// field points at the battle panel's own object.
		Wire(battle, ("dungeonController", dungeon), ("field", battle.gameObject), ("contents", Text("BattleContents", battle.gameObject)),
			("selects", Selects("BattleSelect", battle.gameObject, battle.Select)));

		DungeonItemContoller item = Over<DungeonItemContoller>("Item", canvas);
		Image window = Add<Image>("ItemWindow", item.gameObject);
		// The treasure box prefab is loaded from Resources by path while the scene is built.
		Wire(item, ("window", window), ("thumbnail", Add<Image>("ItemThumbnail", window.gameObject)),
			("contents", Text("ItemContents", window.gameObject, "<color=#8f0>{$item}</color>をみつけた！\n{$message}\n\n{$name}「{$serif}！」")),
			("type", Text("ItemType", window.gameObject)), ("next", Button("ItemNext", window.gameObject, "【つぎへ】", () => item.OnSelect(0))),
			("dungeonController", dungeon), ("openTreasureBoxPrefab", Resources.Load<GameObject>("Prefabs/Event/OpenTreasureBox")));

		// Menu is a panel, so while it is open it covers Select, Fade and the battle and item
		// panels before it.
		UIDungeonMenuController menu = Over<UIDungeonMenuController>("Menu", canvas);
		// The three pages are children of the menu, hidden whenever it is closed.
		UICharacterDetailController chara = Add<UICharacterDetailController>("CharacterDetail", menu.gameObject);
		Wire(chara, ("status", Text("DetailStatus", chara.gameObject)), ("attacks", Text("DetailAttacks", chara.gameObject)));
		UIInventoryController inventory = Add<UIInventoryController>("Inventory", menu.gameObject);
		Button("InventoryLeft", inventory.gameObject, "＜", inventory.OnLeft);
		Button("InventoryRight", inventory.gameObject, "＞", inventory.OnRight);
		UIDungeonOptionController option = Add<UIDungeonOptionController>("Option", menu.gameObject);
		Button("OptionLeft", option.gameObject, "＜", option.OnLeft);
		Button("Retire", option.gameObject, "リタイア", option.OnRetire);
		Wire(menu, ("chara", chara), ("item", inventory), ("option", option));

		// The header lies over the menu, which its button opens and closes.
		UIHeaderController header = Add<UIHeaderController>("Header", canvas);
		Text name = Text("Name", header.gameObject);
		Text hp = Text("Hp", header.gameObject);
		Text maxHp = Text("MaxHp", header.gameObject);
		// MenuButton comes after the menu in the draw order, so the host still takes it while the
		// menu is open.
		UIHeaderItemController headerItem = Add<UIHeaderItemController>("HeaderItem", header.gameObject);
		Wire(headerItem, ("equip", Add<Image>("Equip", headerItem.gameObject)), ("full", Text("Full", headerItem.gameObject, "いっぱい")),
			("button", Button("MenuButton", headerItem.gameObject, "メニュー", dungeon.OnMenu)));

		// CommonDialog comes after the menu, so it covers the inventory buttons while it shows a
		// message; it is built before the inventory is wired because the inventory takes it as
		// dialog.
		UICommonDialogController dialog = Over<UICommonDialogController>("CommonDialog", canvas);
		Image dialogWindow = Add<Image>("CommonWindow", dialog.gameObject);
		Wire(dialog, ("window", dialogWindow), ("contents", Text("CommonContents", dialogWindow.gameObject)),
			("closeButton", Button("CommonClose", dialogWindow.gameObject, "とじる", dialog.OnClose)));
		Wire(inventory, ("list", Text("InventoryList", inventory.gameObject)), ("capacity", Text("InventoryCapacity", inventory.gameObject)), ("dialog", dialog));

		// QuestClear follows the header, so once open it covers every earlier control, the menu
		// button included.
		UIQuestClearController clear = Over<UIQuestClearController>("QuestClear", canvas);
		Wire(clear, ("title", Text("ClearTitle", clear.gameObject)), ("contents", Text("ClearContents", clear.gameObject)));
		Button("ClearNext", clear.gameObject, "つぎへ", clear.OnNext);

		// Field and EventObject are new root objects outside the canvas.
		Wire(dungeon, ("field", Node("Field")), ("eventObject", Node("EventObject")), ("name", name), ("hp", hp), ("maxHp", maxHp),
			("contents", contents), ("selects", selects), ("fadeField", fade), ("battleState", battle), ("itemState", item),
			("menu", menu), ("questClear", clear), ("header", header), ("headerItem", headerItem));
		Overlays(canvas, dungeon);
		return dungeon;
	}

	/// <summary>The debug dungeon with its inspector values: one room, the event room eventId with rand.</summary>
	public static Action DebugDungeon(int eventId, int rand, List<int> items, int targetHp)
	{
		// Wire returns its target, so the debug controller gets the shared dungeon wiring first,
		// then its debug fields.
		return () => Wire(Dungeon<DebugDungeonController>(), ("eventId", eventId), ("rand", rand), ("items", items), ("targetHp", targetHp),
			("floorMock", "{\"quest_id\":1,\"floor\":1,\"width\":1,\"height\":1,\"start\":0,\"goal\":0,"
				+ "\"rooms\":[{\"event\":\"event\",\"param\":{$param},\"rand\":{$rand}}]}"));
	}

	static void DebugScene()
	{
		GameObject canvas = Node("Canvas");
		DebugController debug = Add<DebugController>("DebugController");
		// The debug scene has no overlays or panels, and each button calls one of the two
		// controllers on their own root objects.
		Wire(debug, ("logText", Text("Log", canvas)));
		DebugConnectController connect = Add<DebugConnectController>("DebugConnectController");
		Button("SaveButton", canvas, "Save", debug.OnSave);
		Button("LoadButton", canvas, "Load", debug.OnLoad);
		Button("QuestListButton", canvas, "quest.list", connect.OnQuestList);
		Button("DungeonEndButton", canvas, "dungeon.end", connect.OnDungeonEnd);
	}
}
