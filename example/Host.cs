using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Takes the player's commands as Unity would take their touches, and shows the screen as text.
/// </summary>
public static class Host
{
	static GameServer.Server server;

	/// <summary>Registers the scenes and starts the game server stand-in on the configured host, once.</summary>
	public static void Start()
	{
		if (server != null) {
			return;
		}
		Scenes.Register();
		server = new GameServer.Server(ConfigObject.Load().host);
		server.Start();
	}

	/// <summary>
	/// "Type.Method [args]", "click name", "type name text", "load Scene" or "wait seconds"; then frames
	/// run until the screen has settled, and the screen is given back.
	/// </summary>
	public static string Execute(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string rest = words.Length > 1 ? words[1] : string.Empty;
		string answer = string.Empty;
		switch (words[0]) {
		case "load":
			SceneRunner.Load(rest);
			break;
		case "wait":
			SceneRunner.Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "click":
			Button button = Active<Button>().FirstOrDefault(b => b.gameObject.name == rest);
			if (button == null || !button.interactable || covered(button.gameObject)) {
				answer = "no button to click: " + rest + "\n";
			} else {
				try {
					button.onClick.Invoke();
				} catch (Exception e) {
					SceneRunner.Report(e);
				}
			}
			break;
		case "type":
			string[] input = rest.Split(' ', 2);
			InputField field = Active<InputField>().FirstOrDefault(f => f.gameObject.name == input[0]);
			if (field == null) {
				answer = "no input field: " + input[0] + "\n";
			} else {
				field.text = input.Length > 1 ? input[1] : string.Empty;
			}
			break;
		default:
			answer = call(words[0], rest);
			break;
		}
		settle();
		return answer + Screen();
	}

	/// <summary>
	/// Runs frames until a whole frame has run with nothing pending and every coroutine has ended, or the
	/// screen has stayed the same for a second while some wait longer (at most a minute).
	/// </summary>
	static void settle()
	{
		string last = Screen();
		float stable = 0f;
		for (float end = Time.time + 60f; Time.time < end && !SceneRunner.quit; ) {
			bool idle = !SceneRunner.busy;
			SceneRunner.Frame();
			string now = Screen();
			stable = now == last ? stable + Time.deltaTime : 0f;
			last = now;
			if (idle && !SceneRunner.busy && (SceneRunner.coroutines == 0 || 1f <= stable)) {
				return;
			}
		}
	}

	/// <summary>True when an open panel is drawn after o, in the hierarchy's order, and so lies over it.</summary>
	static bool covered(GameObject o)
	{
		List<GameObject> order = SceneRunner.Objects.Where(r => r.transform.parent == null).SelectMany(drawn).ToList();
		return order.Skip(order.IndexOf(o) + 1).Any(p => p.activeInHierarchy && p.GetComponent<Scenes.Panel>() != null);
	}

	static IEnumerable<GameObject> drawn(GameObject o)
	{
		return new[] { o }.Concat(o.transform.Cast<Transform>().SelectMany(t => drawn(t.gameObject)));
	}

	static IEnumerable<T> Active<T>()
	{
		return SceneRunner.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());
	}

	static string call(string target, string args)
	{
		int dot = target.LastIndexOf('.');
		if (dot < 0) {
			return "unknown command: " + target + "\n";
		}
		string typeName = target.Substring(0, dot);
		string methodName = target.Substring(dot + 1);
		Component component = Active<Component>().FirstOrDefault(c => c.GetType().Name == typeName);
		string[] values = args == string.Empty ? new string[0] : args.Split(' ');
		MethodInfo method = component?.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == values.Length);
		if (method == null) {
			return "nothing active to call: " + target + "\n";
		}
		try {
			method.Invoke(component, method.GetParameters().Select((p, i) => Convert.ChangeType(values[i], p.ParameterType)).ToArray());
		} catch (TargetInvocationException e) {
			SceneRunner.Report(e.InnerException);
		}
		return string.Empty;
	}

	/// <summary>The scene's name, then each visible text, sprite and input field as "object name: text".</summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder("[" + SceneRunner.sceneName + "]\n");
		foreach (GameObject o in SceneRunner.Objects.Where(o => o.activeInHierarchy)) {
			foreach (Component c in o.GetComponents<Component>()) {
				Text text = c as Text;
				Image image = c as Image;
				InputField field = c as InputField;
				string shown = text != null && text.enabled && text.text != string.Empty ? text.text
					: image != null && image.enabled && image.sprite != null ? "<" + image.sprite.name + ">"
					: field != null ? "[" + field.text + "]" : null;
				if (shown != null) {
					screen.Append(o.name).Append(": ").Append(shown.TrimEnd('\n').Replace("\n", "\n    ")).Append('\n');
				}
			}
		}
		return screen.ToString();
	}
}
