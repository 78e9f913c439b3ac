// Stand-in for Unity's Resources and its serializer: assets are JSON files under Resources/ beside the
// build (keys are the serialized field names, "m_Script" names the class), sprites come from PNG strips,
// and Instantiate copies the serialized fields as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		internal static int loading;
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, Sprite[]> strips = new Dictionary<string, Sprite[]>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		static string root => Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>The shared asset at path, or null when there is none of that type.</summary>
		public static T Load<T>(string path) where T : Object
		{
			Object asset = Asset(path, typeof(T));
			GameObject prefab = asset as GameObject;
			if (prefab != null && typeof(T) != typeof(GameObject)) {
				return Find(prefab, typeof(T)) as T;
			}
			return asset as T;
		}

		/// <summary>The frames of a horizontal strip of square frames, path.png.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			// Only a PNG strip at path is read; Unity's LoadAll also loads every asset under a
			// folder path or inside an asset file.
			Sprite[] strip;
			if (!strips.TryGetValue(path, out strip)) {
				string file = Path.Combine(root, path + ".png");
				strip = new Sprite[0];
				if (File.Exists(file)) {
					byte[] png = File.ReadAllBytes(file);
					int width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
					int height = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
					string name = Path.GetFileName(path);
					strip = Enumerable.Range(0, width / height).Select(i => new Sprite { name = name + "_" + i }).ToArray();
				}
				strips[path] = strip;
			}
			return strip.OfType<T>().ToArray();
		}

		static Object Asset(string path, Type type)
		{
			Object asset;
			if (assets.TryGetValue(path, out asset)) {
				return asset;
			}
			string file = Path.Combine(root, path + ".json");
			if (File.Exists(file)) {
				loading++;
				try {
					using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file))) {
						JsonElement script;
						Type scriptType = json.RootElement.TryGetProperty("m_Script", out script) ? TypeOf(script.GetString()) : type;
						if (typeof(ScriptableObject).IsAssignableFrom(scriptType)) {
							asset = (Object)Activator.CreateInstance(scriptType, true);
							asset.name = Path.GetFileName(path);
							Fill(asset, json.RootElement, null);
						} else {
							asset = ReadObject(json.RootElement, Path.GetFileName(path), null);
						}
					}
				} finally {
					loading--;
				}
			}
			assets[path] = asset;
			return asset;
		}

		static Component Find(GameObject o, Type type)
		{
			return o.components.FirstOrDefault(type.IsInstanceOfType);
		}

		static Type TypeOf(string name)
		{
			Type type;
			if (!types.TryGetValue(name, out type)) {
				type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => {
					try {
						return a.GetTypes();
					} catch (ReflectionTypeLoadException e) {
						return e.Types.Where(t => t != null).ToArray();
					}
				}).FirstOrDefault(t => t.Name == name || t.FullName == name);
				types[name] = type;
			}
			return type;
		}

		/// <summary>A game object with the component that "m_Script" names, filled from the other keys.</summary>
		static GameObject ReadObject(JsonElement json, string name, Transform parent)
		{
			JsonElement value;
			GameObject o = new GameObject(json.TryGetProperty("m_Name", out value) ? value.GetString() : name);
			o.transform.parent = parent;
			if (json.TryGetProperty("m_Script", out value)) {
				Fill(o.AddComponent(TypeOf(value.GetString())), json, o);
			}
			return o;
		}

		/// <summary>Public or [SerializeField] instance fields of a serializable type, base classes included.</summary>
		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (!fields.TryGetValue(type, out result)) {
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
					list.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType)));
				}
				fields[type] = result = list.ToArray();
			}
			return result;
		}

		static bool Serializable(Type t)
		{
			// Nested arrays and lists pass here, though Unity's serializer skips an array or list
			// whose elements are themselves arrays or lists.
			if (t.IsArray) {
				return Serializable(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				return Serializable(t.GetGenericArguments()[0]);
			}
			// Unity also serializes its own structs such as Vector3 and Color; here they qualify
			// only when marked [Serializable], which Vector3 and Color in this code are not.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
		}

		/// <summary>Sets each field from its key; a string, list, array or class the JSON leaves out loads empty.</summary>
		static void Fill(object target, JsonElement json, GameObject owner)
		{
			foreach (FieldInfo f in Fields(target.GetType())) {
				JsonElement value;
				if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty(f.Name, out value)) {
					f.SetValue(target, Read(value, f.FieldType, owner, f.Name));
				} else if (f.GetValue(target) == null && !typeof(Object).IsAssignableFrom(f.FieldType)) {
					f.SetValue(target, Read(default(JsonElement), f.FieldType, owner, f.Name));
				}
			}
		}

		static object Read(JsonElement json, Type t, GameObject owner, string name)
		{
			bool empty = json.ValueKind == JsonValueKind.Undefined;
			if (json.ValueKind == JsonValueKind.Null) {
				return null;
			}
			if (t == typeof(string)) {
				return empty ? string.Empty : json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
			}
			if (t.IsPrimitive) {
				return Convert.ChangeType(json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText(), t, System.Globalization.CultureInfo.InvariantCulture);
			}
			if (t.IsEnum) {
				return json.ValueKind == JsonValueKind.String ? Enum.Parse(t, json.GetString()) : Enum.ToObject(t, json.GetInt32());
			}
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) {
				Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				List<object> items = empty ? new List<object>() : json.EnumerateArray().Select(e => Read(e, element, owner, name)).ToList();
				IList list = t.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < items.Count; i++) {
					if (t.IsArray) {
						list[i] = items[i];
					} else {
						list.Add(items[i]);
					}
				}
				return list;
			}
			if (t == typeof(Sprite)) {
				string path = json.GetString();
				int colon = path.LastIndexOf(':');
				return LoadAll<Sprite>(path.Substring(0, colon))[int.Parse(path.Substring(colon + 1))];
			}
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) {
				GameObject o = json.ValueKind == JsonValueKind.String
					? Asset(json.GetString(), typeof(GameObject)) as GameObject
					: ReadObject(json, name, owner != null ? owner.transform : null);
				return t == typeof(GameObject) || o == null ? o : Find(o, t);
			}
			if (typeof(Object).IsAssignableFrom(t)) {
				return Asset(json.GetString(), t);
			}
			object result = Activator.CreateInstance(t, true);
			Fill(result, json, owner);
			return result;
		}
	}

	/// <summary>Instantiate: a copy of an asset or of a game object with its children, as Unity makes it.</summary>
	static class Cloner
	{
		internal static Object Instantiate(Object original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) {
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				// The copy keeps the original's name here, whereas Unity appends (Clone), as this
				// code does below for game objects.
				copy.name = original.name;
				CopyFields(original, copy, map);
				return copy;
			}
			GameObject root;
			SceneRunner.building++;
			try {
				root = CloneTree(source, null, map);
				foreach (KeyValuePair<object, object> pair in map.ToList()) {
					if (pair.Key is Component && !(pair.Key is Transform)) {
						CopyFields(pair.Key, pair.Value, map);
					}
				}
			} finally {
				SceneRunner.building--;
			}
			root.name = source.name + "(Clone)";
			SceneRunner.Wake(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			// Only local position, scale and Euler angles are carried over, so a RectTransform's
			// anchoredPosition is not copied, unlike in Unity.
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			foreach (Component c in source.components) {
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
				n.name = copy.name;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform) {
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Resources.Fields(source.GetType())) {
				f.SetValue(target, Copy(f.GetValue(source), map));
			}
		}

		static object Copy(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null) {
				return null;
			}
			if (map.TryGetValue(value, out mapped)) {
				return mapped;
			}
			if (value is Object || value is string || value.GetType().IsValueType) {
				return value;
			}
			if (value is Array array) {
				Array result = (Array)array.Clone();
				for (int i = 0; i < array.Length; i++) {
					result.SetValue(Copy(array.GetValue(i), map), i);
				}
				return result;
			}
			if (value is IList list) {
				IList result = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) {
					result.Add(Copy(item, map));
				}
				return result;
			}
			object copy = Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, copy, map);
			return copy;
		}
	}
}
