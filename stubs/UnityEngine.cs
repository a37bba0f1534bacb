// Plain stand-in for the Unity engine: only what the game's scripts, the example and the tests call, with the engine behaviour that the scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		internal virtual bool Gone => destroyed;
		public static implicit operator bool(Object o) => o != null && !o.Gone;

		public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, Quaternion.identity);

		/// <summary>
		/// This copy sets every instance field, private ones included, and sends no Awake. Unity
		/// copies only serialized fields and calls Awake on active clones.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<object, object>();
			var copy = Copy(original, null, map);
			copy.name += "(Clone)";
			copy.transform.position = position;
			foreach (var (old, made) in map.Where(pair => pair.Key is Component and not Transform))
			{
				for (var type = old.GetType(); type != typeof(Object); type = type.BaseType)
				{
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						field.SetValue(made, Remap(field.GetValue(old), map));
					}
				}
			}
			copy.Enable();
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.parent = parent;
			copy.transform.position = original.transform.position;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (var component in original.components.Skip(1))
			{
				copy.components.Add((Component)(map[component] = Activator.CreateInstance(component.GetType())));
			}
			foreach (var child in original.Children.ToList())
			{
				Copy(child, copy.transform, map);
			}
			return copy;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is IList list && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			return value != null && map.TryGetValue(value, out var made) ? made : value;
		}

		/// <summary>
		/// Destruction here happens at once, inside the call. Unity delays it until after the
		/// current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!obj)
			{
				return;
			}
			obj.destroyed = true;
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
			}
			else if (obj is GameObject gameObject)
			{
				GameObject.all.Remove(gameObject);
				foreach (var child in gameObject.Children.ToList())
				{
					Destroy(child);
				}
			}
		}

		public static void Destroy(Object obj, float t) => Host.Run(obj, Later(obj, t));

		static IEnumerator Later(Object obj, float t)
		{
			yield return new WaitForSeconds(t);
			Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
		public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy && !g.Root.isPrefab).SelectMany(g => g.components).OfType<T>().ToArray();
		public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public bool isPrefab;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;

		public GameObject(string name)
		{
			this.name = name;
			all.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
		internal GameObject Root => transform.parent ? transform.parent.gameObject.Root : this;
		internal IEnumerable<GameObject> Children => all.Where(g => g.transform.parent == transform);

		public static GameObject Find(string name) => FindObjectsOfType<Transform>().FirstOrDefault(t => t.gameObject.name == name)?.gameObject;
		public static GameObject FindGameObjectWithTag(string tag) => FindObjectsOfType<Transform>().FirstOrDefault(t => t.gameObject.tag == tag)?.gameObject;
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInParent<T>() => transform.parent && GetComponent<T>() == null ? transform.parent.gameObject.GetComponentInParent<T>() : GetComponent<T>();

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>
		/// Deactivating sends nothing here. Unity sends OnDisable.
		/// </summary>
		public void SetActive(bool value)
		{
			var enable = value && !activeSelf;
			activeSelf = value;
			if (enable)
			{
				Enable();
			}
		}

		internal void Enable()
		{
			if (!activeInHierarchy)
			{
				return;
			}
			SendMessage("OnEnable");
			foreach (var child in Children.ToList())
			{
				child.Enable();
			}
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var component in components.ToList())
			{
				component.Message(methodName, value);
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal override bool Gone => destroyed || gameObject.destroyed;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal object Message(string methodName, object value) => Method(methodName)?.Invoke(this, value == null ? null : new[] { value });

		MethodInfo Method(string methodName)
		{
			for (var type = GetType(); type != null; type = type.BaseType)
			{
				if (type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is MethodInfo method)
				{
					return method;
				}
			}
			return null;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Transform parent;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public void StartCoroutine(string methodName) => Host.Run(this, (IEnumerator)Message(methodName, null));
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Collider : Component
	{
		public Vector3 size;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>
		/// A box that contains the origin counts as a hit at distance 0 here. Unity's Raycast does
		/// not detect colliders that contain the origin.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
		{
			var nearest = Object.FindObjectsOfType<Collider>().Select(c => (c, distance: Distance(origin, direction, c))).Where(h => h.distance <= maxDistance).OrderBy(h => h.distance).FirstOrDefault();
			hit = new RaycastHit { collider = nearest.c };
			return nearest.c != null;
		}

		static float Distance(Vector3 origin, Vector3 direction, Collider box)
		{
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float low = box.transform.position[i] - box.size[i] / 2 - origin[i], high = low + box.size[i];
				if (direction[i] == 0 && (low > 0 || high < 0))
				{
					return float.MaxValue;
				}
				if (direction[i] != 0)
				{
					near = Math.Max(near, Math.Min(low / direction[i], high / direction[i]));
					far = Math.Min(far, Math.Max(low / direction[i], high / direction[i]));
				}
			}
			return near <= far ? near : float.MaxValue;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public static Vector3 down => new Vector3(0, -1, 0);
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
	}

	public struct Quaternion
	{
		public static Quaternion identity => default;
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time
	{
		public static float deltaTime;
	}

	/// <summary>
	/// Values live only in memory for the process. Unity stores them on disk.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? (int)v : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) ? (float)v : defaultValue;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true once set, here and in Animation. In Unity it turns false when the
		/// clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}

	public class MeshRenderer : Behaviour { }

	public class Rigidbody : Component { }

	public class HideInInspectorAttribute : Attribute { }

	public static class Application
	{
		public static string loadedLevelName;
		/// <summary>
		/// Index 0 is the only scene known to LoadLevel(int). Unity uses the build's scene list.
		/// </summary>
		static readonly string[] levels = { "StartScene" };
		public static void LoadLevel(int index) => LoadLevel(levels[index]);

		/// <summary>
		/// The old objects go and the new scene is built inside this call. Unity finishes a level
		/// load on a later frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			foreach (var g in GameObject.all.Where(g => !g.Root.kept).ToList())
			{
				Object.Destroy(g);
			}
			loadedLevelName = name;
			Host.onLoad?.Invoke(name);
		}

		/// <summary>
		/// Quit only raises a flag that the loops read. Unity closes the player.
		/// </summary>
		public static void Quit() => Host.quit = true;
	}

	class Routine
	{
		public Object owner;
		public IEnumerator steps;
		public float wait;

		/// <summary>
		/// Only destruction of the owner stops a routine here. Unity also stops coroutines when
		/// their object is deactivated.
		/// </summary>
		public bool Advance(float dt)
		{
			if (!owner)
			{
				return false;
			}
			if ((wait -= dt) > 0)
			{
				return true;
			}
			if (!steps.MoveNext())
			{
				return false;
			}
			wait = (steps.Current as WaitForSeconds)?.seconds ?? 0;
			return true;
		}
	}

	// The host's side of the stand-in: it builds each scene that Application loads, runs frames and reads Quit.
	public static class Host
	{
		public static Action<string> onLoad;
		public static bool quit;
		static List<Routine> routines = new List<Routine>();

		internal static void Run(Object owner, IEnumerator steps)
		{
			var routine = new Routine { owner = owner, steps = steps };
			if (routine.Advance(0))
			{
				routines.Add(routine);
			}
		}

		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			foreach (var behaviour in Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (behaviour && behaviour.enabled)
				{
					if (!behaviour.started)
					{
						behaviour.started = true;
						behaviour.Message("Start", null);
					}
					behaviour.Message("Update", null);
				}
			}
			foreach (var routine in routines.ToList())
			{
				if (!routine.Advance(dt))
				{
					routines.Remove(routine);
				}
			}
		}

		public static void Reset()
		{
			GameObject.all.Clear();
			routines.Clear();
			quit = false;
			PlayerPrefs.DeleteAll();
			Social.localUser = new LocalUser();
			Social.reports.Clear();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}
}
