// Stand-in for the iTween plugin: tweens of an object's local scale or position, and a shake, run as a
// component of the target over the engine stand-in's frames. Positions are always taken as local.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutQuart,
		easeOutBack,
		easeOutExpo,
	}

	string kind;
	Hashtable args;
	bool stopped;
	Vector3 origin;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// An odd count silently drops the last argument here, whereas iTween logs an error and
		// gives null.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		launch(target, "scale", args);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		launch(target, "move", args);
	}

	/// <summary>Jitters by up to x and y, less and less, and ends where it began.</summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		launch(target, "shake", args);
	}

	static void launch(GameObject target, string kind, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>()) {
			if (old.kind == kind) {
				old.stopped = true;
				if (kind == "shake") {
					target.transform.localPosition = old.origin;
				}
				Destroy(old);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.StartCoroutine(tween.run());
	}

	float get(string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	static float ease(EaseType type, float p)
	{
		switch (type) {
		case EaseType.easeOutQuart:
			return 1f - (float)Math.Pow(1f - p, 4);
		case EaseType.easeOutBack:
			float q = p - 1f;
			return q * q * (2.70158f * q + 1.70158f) + 1f;
		default:
			return p < 1f ? 1f - (float)Math.Pow(2, -10 * p) : 1f;
		}
	}

	/// <summary>
	/// Only x, y, z, time, loopType and easeType are read here; iTween also honours keys such as
	/// delay, speed and oncomplete, which this code ignores.
	/// </summary>
	IEnumerator run()
	{
		bool scale = kind == "scale";
		Vector3 from = scale ? transform.localScale : transform.localPosition;
		origin = from;
		Vector3 to = kind == "shake" ? new Vector3(get("x", 0f), get("y", 0f), get("z", 0f)) : new Vector3(get("x", from.x), get("y", from.y), get("z", from.z));
		float time = get("time", 1f);
		bool pingPong = "pingPong".Equals(args["loopType"]?.ToString());
		EaseType type = args.ContainsKey("easeType") ? (EaseType)Enum.Parse(typeof(EaseType), args["easeType"].ToString()) : EaseType.easeOutExpo;
		float t = 0f;
		while (!stopped) {
			yield return null;
			t += Time.deltaTime;
			float p = Math.Min(t / time, 1f);
			if (kind == "shake") {
				float left = 1f - p;
				transform.localPosition = from + new Vector3(UnityEngine.Random.Range(-to.x, to.x) * left, UnityEngine.Random.Range(-to.y, to.y) * left, UnityEngine.Random.Range(-to.z, to.z) * left);
			} else if (scale) {
				transform.localScale = from + (to - from) * ease(type, p);
			} else {
				transform.localPosition = from + (to - from) * ease(type, p);
			}
			if (p < 1f) {
				continue;
			}
			if (!pingPong) {
				break;
			}
			Vector3 back = from;
			from = to;
			to = back;
			t = 0f;
		}
		if (!stopped) {
			Destroy(this);
		}
	}
}
