// Stand-in for the Unity player loop: the scenes that a host registers by name, and the frames
// that run them (Awake, Start, Update, coroutines, Destroy and scene loads) on virtual time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class SceneRunner
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int readyFrame;
			public float resumeAt;
			public CustomYieldInstruction wait;
		}

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int building;
		static string pendingScene;
		static int frame;

		public static string sceneName { get; private set; } = string.Empty;
		/// <summary>Set by Application.Quit; the host ends when it sees it.</summary>
		public static bool quit;
		/// <summary>Exceptions thrown by the game's code during frames, as Unity logs them.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);

		public static void Register(string name, Action build)
		{
			scenes[name] = build;
		}

		internal static void LoadAsync(string name)
		{
			pendingScene = name;
		}

		/// <summary>Replaces the scene now with what is registered under name (empty when nothing is).</summary>
		public static void Load(string name)
		{
			pendingScene = null;
			foreach (GameObject o in objects.ToList()) {
				Remove(o);
			}
			objects.Clear();
			routines.Clear();
			destroyQueue.Clear();
			sceneName = name;
			Action build;
			if (scenes.TryGetValue(name, out build)) {
				building++;
				try {
					build();
				} finally {
					building--;
				}
			}
			foreach (GameObject o in objects.ToList()) {
				Wake(o);
			}
		}

		/// <summary>One frame: Start, Update, coroutines, then destroys and a pending scene load.</summary>
		public static void Frame()
		{
			if (WWW.inFlight > 0) {
				// Sleeps 2 ms of real time while HTTP requests are in flight, so a loop of frames
				// gives the request threads time to finish; Unity's player loop has no such pause.
				Thread.Sleep(2);
			}
			frame++;
			// Each frame advances time by exactly 1/30 s, unlike Unity, where deltaTime is the
			// measured length of the last frame; so Wait(1f) runs about 30 frames however long
			// they take.
			Time.deltaTime = 1f / 30f;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour mb in live) {
				if (!mb.started && Runs(mb)) {
					mb.started = true;
					Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in live) {
				if (mb.started && Runs(mb)) {
					Call(mb, "Update");
				}
			}
			foreach (Routine r in routines.ToList()) {
				if (routines.Contains(r) && frame >= r.readyFrame && Time.time >= r.resumeAt && (r.wait == null || !r.wait.keepWaiting)) {
					Step(r);
				}
			}
			foreach (Object o in destroyQueue.ToList()) {
				Remove(o);
			}
			destroyQueue.Clear();
			if (pendingScene != null) {
				Load(pendingScene);
			}
		}

		/// <summary>True while a request, a Start or a scene load is pending.</summary>
		public static bool busy => pendingScene != null || WWW.inFlight > 0 || toStart();

		/// <summary>How many coroutines are waiting to resume.</summary>
		public static int coroutines => routines.Count;

		public static void Wait(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end && !quit) {
				Frame();
			}
		}

		static bool toStart()
		{
			return objects.Any(o => o.activeInHierarchy && o.components.OfType<MonoBehaviour>().Any(mb => !mb.started && mb.enabled));
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		/// <summary>Awake for the components of an object that has become active, and its children.</summary>
		internal static void Wake(GameObject o)
		{
			if (building > 0 || !o.inScene || !o.activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().ToList()) {
				if (!mb.awoken) {
					mb.awoken = true;
					Call(mb, "Awake");
				}
			}
			foreach (Transform child in o.transform) {
				Wake(child.gameObject);
			}
		}

		internal static void StopRoutines(GameObject o)
		{
			// The argument is ignored. Every coroutine whose owner's object is inactive is
			// dropped, not only the coroutines of o. Unity stops a GameObject's coroutines when
			// that object is deactivated.
			routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			if (!owner.gameObject.activeInHierarchy) {
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return;
			}
			Routine r = new Routine { owner = owner, body = body };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			bool more;
			try {
				more = r.body.MoveNext();
			} catch (Exception e) {
				Report(e);
				more = false;
			}
			if (!more) {
				routines.Remove(r);
				return;
			}
			object current = r.body.Current;
			r.readyFrame = frame + 1;
			WaitForSeconds seconds = current as WaitForSeconds;
			r.resumeAt = seconds != null ? Time.time + seconds.seconds : 0f;
			r.wait = current as CustomYieldInstruction;
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null) {
				destroyQueue.Add(obj);
			}
		}

		static void Remove(Object obj)
		{
			obj.destroyed = true;
			GameObject o = obj as GameObject;
			Component c = obj as Component;
			if (c != null) {
				c.gameObject.components.Remove(c);
			}
			if (o == null) {
				routines.RemoveAll(r => r.owner == obj);
				return;
			}
			foreach (Transform child in o.transform) {
				Remove(child.gameObject);
			}
			foreach (Component component in o.components) {
				component.destroyed = true;
			}
			o.transform.parent = null;
			objects.Remove(o);
			routines.RemoveAll(r => r.owner.gameObject == o);
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo method;
			Type type = mb.GetType();
			if (!methods.TryGetValue((type, name), out method)) {
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				}
				methods[(type, name)] = method;
			}
			if (method == null) {
				return;
			}
			try {
				method.Invoke(mb, null);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
		}

		public static void Report(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e);
		}
	}
}
