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
		SceneRunner.Register("Title", Title);
	}

	static GameObject Node(string name, GameObject parent = null, bool active = true)
	{
		GameObject o = new GameObject(name);
		if (parent != null) {
			o.transform.parent = parent.transform;
		}
		o.SetActive(active);
		return o;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Node(name, parent, active).AddComponent<T>();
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
		Button button = Text(name, parent, label).gameObject.AddComponent<Button>();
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
			for (Type t = target.GetType(); field == null; t = t.BaseType) {
				field = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			field.SetValue(target, value);
		}
		return target;
	}

	/// <summary>The loading overlay and error dialog that every RootController uses.</summary>
	static void Overlays(GameObject canvas, RootController root)
	{
		UILoadingController loading = Add<UILoadingController>("Loading", canvas, false);
		Text("LoadingText", loading.gameObject, "通信中...");
		ErrorDialogController error = Add<ErrorDialogController>("ErrorDialog", canvas, false);
		Image window = Add<Image>("ErrorWindow", error.gameObject);
		Wire(error, ("window", window), ("title", Text("ErrorTitle", window.gameObject)),
			("contents", Text("ErrorContents", window.gameObject)), ("okButton", Button("ErrorOK", window.gameObject, "OK", null)));
		Wire(root, ("loading", loading), ("errorDialog", error));
	}

	static void Title()
	{
		GameObject canvas = Node("Canvas");
		TitleController title = Add<TitleController>("TitleController");
		Text("TitleText", canvas, "＊ダンジョン探索＊");
		Button("StartButton", canvas, "はじめる", title.OnStart);
		Button("AccountButton", canvas, "アカウント引き継ぎ", title.OnAccount);

		UITermController term = Add<UITermController>("Term", canvas, false);
		Text("TermText", term.gameObject, "はじめる前に利用規約をお読みください。\n同意いただけたら、はじめましょう。");
		Button("TermButton", term.gameObject, "利用規約", term.OnTerms);
		Button("AgreeButton", term.gameObject, "同意してはじめる", term.OnAgree);

		UIAccountController account = Add<UIAccountController>("Account", canvas, false);
		Wire(account, ("title", title), ("current", Text("AccountCurrent", account.gameObject)),
			("targetId", Add<InputField>("AccountId", account.gameObject)),
			("targetPassword", Add<InputField>("AccountPassword", account.gameObject)));
		Button("AccountCheck", account.gameObject, "引き継ぐ", account.OnCheck);
		Button("AccountClose", account.gameObject, "とじる", account.OnClose);

		Wire(title, ("account", account), ("term", term));
		Overlays(canvas, title);
	}
}
