// Stand-in for the Unity 4 engine: the object model (Object, GameObject, Component, Transform,
// MonoBehaviour) and the player loop that runs it, as the game's scripts call them, plus what the
// console host needs to build scenes and run frames.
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

		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<object, object>();
			var copy = Engine.Copy((GameObject)original, null, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				for (var type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var value = field.GetValue(pair.Key);
						field.SetValue(pair.Value, value != null && map.TryGetValue(value, out var mapped) ? mapped : value);
					}
			Engine.Wake(copy);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			if (obj is GameObject g && !Engine.doomed.Contains(g)) Engine.doomed.Add(g);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true, kept, inScene;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			inScene = !Engine.building;
			if (inScene) Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			active = value;
			Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return Engine.Tree(this).SelectMany(g => g.components.OfType<T>()).ToArray(); }

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

		/// <summary>Calls the method on every behaviour of this object, as a button's message does.</summary>
		public void SendMessage(string methodName, params object[] args)
		{
			foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, methodName, args);
		}
	}

	/// <summary>Position only: no rotation or scale. Setting parent keeps localPosition. Enumerates its children, as in Unity.</summary>
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			Engine.timers.Add(Tuple.Create(this, methodName, Time.time + time));
		}

		/// <summary>The first step runs at once, as in Unity; the rest once a frame.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (Engine.Step(routine)) Engine.routines.Add(Tuple.Create(this, routine));
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	/// <summary>The player loop, the scene list and the prefabs: what the host drives.</summary>
	public static class Engine
	{
		public const float frameTime = 0.02f;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string loadedLevel;
		public static bool running = true;
		internal static int frameCount;
		internal static bool building;
		internal static string pendingLevel;
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		internal static readonly List<GameObject> doomed = new List<GameObject>();
		internal static readonly List<string> screenshots = new List<string>();
		internal static readonly List<Tuple<MonoBehaviour, string, float>> timers = new List<Tuple<MonoBehaviour, string, float>>();
		internal static readonly List<Tuple<MonoBehaviour, IEnumerator>> routines = new List<Tuple<MonoBehaviour, IEnumerator>>();

		/// <summary>Builds a prefab outside the scene, for Resources.Load.</summary>
		public static void AddPrefab(string name, Func<GameObject> build)
		{
			building = true;
			prefabs[name] = build();
			building = false;
		}

		public static void Frame()
		{
			frameCount++;
			var live = Behaviours().ToList();
			foreach (var b in live.Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (var b in live.Where(b => !b.destroyed && b.gameObject.activeInHierarchy)) Send(b, "Update");
			Resume(false);
			foreach (var t in timers.Where(t => t.Item3 <= Time.time).ToList())
			{
				timers.Remove(t);
				if (!t.Item1.destroyed) Send(t.Item1, t.Item2);
			}
			foreach (var body in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList()) body.Step();
			foreach (var g in doomed.ToList()) Kill(g);
			doomed.Clear();
			foreach (var file in screenshots) Application.WriteScreenshot(file);
			screenshots.Clear();
			Resume(true);
			if (pendingLevel != null) LoadLevel(pendingLevel);
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene.</summary>
		public static void LoadLevel(string name)
		{
			pendingLevel = null;
			foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) Kill(g);
			loadedLevel = name;
			scenes[name]();
		}

		/// <summary>Sends a message to every behaviour in the scene, as Unity does for OnApplicationPause and OnApplicationQuit.</summary>
		public static void Broadcast(string message, params object[] args)
		{
			foreach (var b in Behaviours().ToList()) Send(b, message, args);
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			return new[] { g }.Concat(g.transform.children.Where(t => t.gameObject.active).SelectMany(t => Tree(t.gameObject)));
		}

		internal static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(original.name) { tag = original.tag, active = original.active };
			map[original] = g;
			map[original.transform] = g.transform;
			g.transform.parent = parent;
			g.transform.localPosition = original.transform.localPosition;
			foreach (var c in original.components.Where(c => !(c is Transform)))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = g;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in original.transform.children) Copy(child.gameObject, g.transform, map);
			return g;
		}

		/// <summary>Awakes the behaviours of an object in the scene that is active in the hierarchy, and of its children.</summary>
		internal static void Wake(GameObject g)
		{
			if (!g.inScene || !g.activeInHierarchy) return;
			foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			foreach (var child in g.transform.children.ToList()) Wake(child.gameObject);
		}

		private static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());
		}

		private static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
			foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken)) Send(b, "OnDestroy");
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			objects.Remove(g);
			g.transform.parent = null;
		}

		/// <summary>Steps the coroutines that wait for the end of the frame, or the others.</summary>
		private static void Resume(bool endOfFrame)
		{
			foreach (var r in routines.Where(r => (r.Item2.Current is WaitForEndOfFrame) == endOfFrame).ToList())
			{
				if (r.Item1.destroyed || !Step(r.Item2)) routines.Remove(r);
			}
		}

		/// <summary>One step of a coroutine; an exception is logged and ends it, as in Unity.</summary>
		internal static bool Step(IEnumerator routine)
		{
			try { return routine.MoveNext(); }
			catch (Exception e) { Debug.Log(e); return false; }
		}

		/// <summary>Calls a message by name, private ones too, with its arguments when it takes them. An exception is logged, as Unity does.</summary>
		internal static void Send(MonoBehaviour b, string message, params object[] args)
		{
			var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			try { method.Invoke(b, method.GetParameters().Length == args.Length ? args : null); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
		}
	}
}
