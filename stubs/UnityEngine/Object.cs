// Stand-in for the Unity engine: objects, game objects, components and transforms.
// Only what the game's scripts and plugins call; the frames that run them are in SceneRunner.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Equality is not overloaded here, so a destroyed object does not compare equal to null as it
	/// does in Unity.
	/// </summary>
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original);
		}

		public static void Destroy(Object obj)
		{
			SceneRunner.Destroy(obj);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return SceneRunner.objects.Where(o => !o.destroyed && o.activeInHierarchy)
				.SelectMany(o => o.components).OfType<T>().FirstOrDefault(c => !c.destroyed);
		}

		/// <summary>
		/// Unity adds the type in parentheses after the name; here only the name is given.
		/// </summary>
		public override string ToString()
		{
			return name;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		bool active = true;

		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here, whereas a new GameObject in Unity gets a
			// plain Transform.
			transform = new RectTransform { gameObject = this };
			inScene = Resources.loading == 0;
			if (inScene) {
				SceneRunner.objects.Add(this);
			}
		}

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) {
				return;
			}
			active = value;
			if (value) {
				SceneRunner.Wake(this);
			} else {
				SceneRunner.StopRoutines(this);
			}
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true)) {
				if (!components.Any(c => require.type.IsInstanceOfType(c))) {
					AddComponent(require.type);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			SceneRunner.Wake(this);
			return component;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			SceneRunner.StartRoutine(this, routine);
		}
	}

	public class ScriptableObject : Object
	{
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Transform parent {
			get { return parentTransform; }
			// The local position stays as it is; assigning parent in Unity keeps the world
			// position instead.
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public void Rotate(Vector3 eulers)
		{
			Vector3 e = localEulerAngles + eulers;
			localEulerAngles = new Vector3(e.x % 360f, e.y % 360f, e.z % 360f);
		}

		public void Translate(Vector3 translation)
		{
			localPosition += translation;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : Attribute
	{
		public TextAreaAttribute()
		{
		}

		public TextAreaAttribute(int minLines, int maxLines)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type)
		{
			this.type = type;
		}
	}

	public class DisallowMultipleComponent : Attribute
	{
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}
