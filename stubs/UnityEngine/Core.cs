// Stand-in for the Unity engine: values, time, input, logging, the application and its preferences,
// and the small components (Light, SpriteRenderer) and yield instructions that the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public override string ToString()
		{
			return string.Format("({0}, {1})", x, y);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString()
		{
			return string.Format("({0}, {1}, {2})", x, y, z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1, 1);
	}

	public static class Mathf
	{
		public static int Abs(int value) => Math.Abs(value);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static int Min(int a, int b) => Math.Min(a, b);
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed)
		{
			random = new System.Random(seed);
		}

		/// <summary>An int from min up to, not including, max.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			// The result never reaches max here, while Unity's float Range includes max.
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 30f;
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
	}

	/// <summary>No keyboard or touch device here: no key is ever held.</summary>
	public static class Input
	{
		public static bool GetKey(KeyCode key) => false;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always LinuxPlayer here, whatever the machine; Unity reports the platform the player
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		/// <summary>No store checks this build: it is never known to be genuine.</summary>
		public static bool genuine => false;
		public static bool genuineCheckAvailable => false;

		/// <summary>UNITY_PERSISTENT_DATA_PATH when set, else a folder under the home directory.</summary>
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) {
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity3d", "game");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void OpenURL(string url)
		{
			// Only prints the address here; Unity hands it to the system to open.
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit()
		{
			SceneRunner.quit = true;
		}

		/// <summary>
		/// Returns nothing here, whereas Unity's version gives an AsyncOperation to track the load.
		/// </summary>
		public static void LoadLevelAsync(string name)
		{
			SceneRunner.LoadAsync(name);
		}
	}

	/// <summary>Kept as key=value lines in a file in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static string path => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, string> read()
		{
			if (!File.Exists(path)) {
				return new Dictionary<string, string>();
			}
			return File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			return read().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}

		/// <summary>
		/// Rewrites the file on every call; Unity keeps changes in memory until PlayerPrefs.Save or
		/// quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Dictionary<string, string> prefs = read();
			prefs[key] = value.ToString();
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public class Sprite : Object
	{
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class YieldInstruction
	{
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>Resumes the coroutine in the next frame.</summary>
	public class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>
	/// Unlike Unity's, this class does not implement IEnumerator.
	/// </summary>
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}
}
