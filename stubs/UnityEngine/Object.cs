// Stand-in for the Unity engine (not Unity's code): objects, components, messages by name and the
// frame loop, plain and only as far as the game's scripts and the example call them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName;
		public virtual string name { get { return objName; } set { objName = value; } }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) { return Alive(a) ? (object)a == (object)b : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Engine.Copy(original, map);
			foreach (var pair in map)
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					f.SetValue(pair.Value, Engine.Remap(f.GetValue(pair.Key), map));
			copy.transform.SetParent(parent, false);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeInHierarchy && copy.InScene && !Engine.loading)
				Engine.Activate(copy);
			return copy;
		}

		public static void Destroy(Object o) { Engine.destroyQueue.Add(o); }
		public static T FindObjectOfType<T>() where T : Object { return Engine.Live<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Live<T>().ToArray(); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			activeSelf = true;
			AddComponent<Transform>();
			if (inScene)
				Engine.roots.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool InScene { get { Transform t = transform; while (t.parent != null) t = t.parent; return Engine.roots.Contains(t.gameObject); } }

		/// <summary>
		/// Deactivating calls no OnDisable here, unlike Unity, which sends OnDisable to the
		/// object's enabled behaviours when it leaves the active hierarchy.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy && InScene && !Engine.loading)
				Engine.Activate(this);
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// A Transform (or RectTransform) added before the object is parented replaces its transform.
		internal Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			if (c is Transform) {
				components.Remove(transform);
				components.Insert(0, c);
				transform = (Transform)c;
				return c;
			}
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy && InScene && !Engine.loading)
				Engine.Wake((MonoBehaviour)c);
			return c;
		}

		/// <summary>
		/// A method name that no behaviour declares is skipped silently here, while Unity's
		/// SendMessage, with its default options, logs an error when nothing receives the message.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
				Engine.Call(m, methodName);
		}

		internal T InChildren<T>() where T : class
		{
			T c = GetComponent<T>();
			for (int i = 0; c == null && i < transform.childCount; i++)
				c = transform.GetChild(i).gameObject.InChildren<T>();
			return c;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		/// <summary>
		/// Inactive children are searched too in this stub, unlike Unity's GetComponentInChildren()
		/// without arguments, which skips components on inactive objects.
		/// </summary>
		public T GetComponentInChildren<T>() where T : class { return go.InChildren<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
	}

	// No rotation or scale is taken from parents: position is the parent's position plus localPosition.
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		Transform parentT;
		List<Transform> children = new List<Transform>();

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (parentT != null)
				parentT.children.Remove(this);
			else
				Engine.roots.Remove(gameObject);
			parentT = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			else
				Engine.roots.Add(gameObject);
			if (worldPositionStays)
				position = world;
		}
	}

	public class RectTransform : Transform
	{
		public Rect rect;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;
		public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }
		public static void print(object message) { Console.WriteLine(message); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	/// <summary>The host's side of the stand-in (not Unity API): the scene, its frames and prefabs.</summary>
	public static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool loading;
		static float now;
		static int frame;
		static string pendingScene;
		static List<Routine> routines = new List<Routine>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Called with a scene's name after the game asked for it, at the end of that frame.</summary>
		public static Action<string> sceneLoaded;

		class Routine { public MonoBehaviour owner; public IEnumerator it; public float until; public int frame; public bool endOfFrame; }

		/// <summary>Empties the scene, builds a new one with Awake held back, then wakes it.</summary>
		public static void Load(Action build)
		{
			foreach (GameObject root in roots)
				MarkDestroyed(root);
			roots.Clear();
			routines.Clear();
			touching.Clear();
			destroyQueue.Clear();
			Time.timeScale = 1;
			loading = true;
			try { build(); } finally { loading = false; }
			foreach (GameObject root in roots.ToArray())
				Activate(root);
		}

		/// <summary>Takes an object out of the scene: only Instantiate copies it.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			roots.Remove(go);
			return go;
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			var stack = new Stack<Transform>(roots.Select(r => r.transform).Reverse());
			while (stack.Count > 0) {
				Transform t = stack.Pop();
				yield return t.gameObject;
				for (int i = t.childCount - 1; i >= 0; i--)
					stack.Push(t.GetChild(i));
			}
		}

		internal static IEnumerable<T> Live<T>() where T : class
		{
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		/// <summary>One frame of 0.02 s: fixed step and triggers, Start, Update, coroutines, end of frame, destroys.</summary>
		public static void Frame()
		{
			// Each frame lasts fixedDeltaTime times timeScale, and FixedUpdate runs exactly once
			// whenever time is not stopped, unlike Unity, whose deltaTime follows real time and
			// which may run FixedUpdate zero or several times in one frame.
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			if (Time.timeScale > 0) {
				Send("FixedUpdate");
				Triggers();
			}
			foreach (MonoBehaviour m in Live<MonoBehaviour>())
				if (!m.started && m.isActiveAndEnabled) {
					m.started = true;
					Call(m, "Start");
				}
			Send("Update");
			now += Time.deltaTime;
			Resume(false);
			Resume(true);
			foreach (Object o in destroyQueue.ToArray())
				DestroyNow(o);
			destroyQueue.Clear();
			Input.EndFrame();
			frame++;
			string scene = pendingScene;
			pendingScene = null;
			if (scene != null && sceneLoaded != null)
				sceneLoaded(scene);
		}

		internal static void LoadScene(string name) { pendingScene = name; }

		static void Send(string message)
		{
			foreach (MonoBehaviour m in Live<MonoBehaviour>())
				if (m.isActiveAndEnabled && !m.destroyed)
					Call(m, message);
		}

		internal static void Call(MonoBehaviour m, string name, params object[] args)
		{
			MethodInfo mi;
			if (!methods.TryGetValue((m.GetType(), name), out mi)) {
				for (Type t = m.GetType(); t != null && mi == null; t = t.BaseType)
					mi = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				methods[(m.GetType(), name)] = mi;
			}
			if (mi != null)
				mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, mi.GetParameters().Length == 0 ? null : args, null);
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeSelf)
				return;
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
				Wake(m);
			for (int i = 0; i < go.transform.childCount; i++)
				Activate(go.transform.GetChild(i).gameObject);
		}

		internal static void Wake(MonoBehaviour m)
		{
			if (!m.awake) {
				m.awake = true;
				Call(m, "Awake");
			}
			if (m.enabled)
				Call(m, "OnEnable");
		}

		internal static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(src.name, false) { tag = src.tag };
			copy.SetActive(src.activeSelf);
			foreach (Component c in src.components)
				map[c] = c is Transform && !(c is RectTransform) ? copy.transform : copy.AddComponent(c.GetType());
			map[src] = copy;
			for (int i = 0; i < src.transform.childCount; i++)
				Copy(src.transform.GetChild(i).gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		// Points references into the copied hierarchy at the copies; arrays, lists and click events too.
		internal static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object copied;
			if (value is Object && map.TryGetValue((Object)value, out copied))
				return copied;
			if (value is Events.UnityEvent)
				return ((Events.UnityEvent)value).Copy(v => Remap(v, map));
			if (value is Array) {
				var array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++)
					array.SetValue(Remap(array.GetValue(i), map), i);
				return array;
			}
			if (value is IList && value.GetType().IsGenericType) {
				var list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					list.Add(Remap(item, map));
				return list;
			}
			return value;
		}

		/// <summary>
		/// No OnDisable or OnDestroy is called on anything removed here, unlike Unity, which calls
		/// both on the behaviours it destroys.
		/// </summary>
		static void DestroyNow(Object o)
		{
			var c = o as Component;
			if (c != null) {
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			var go = (GameObject)o;
			if (go.destroyed)
				return;
			if (go.transform.parent != null)
				go.transform.SetParent(null, false);
			roots.Remove(go);
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			for (int i = 0; i < go.transform.childCount; i++)
				MarkDestroyed(go.transform.GetChild(i).gameObject);
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator it)
		{
			var r = new Routine { owner = owner, it = it };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			if (!r.it.MoveNext()) {
				routines.Remove(r);
				return;
			}
			object y = r.it.Current;
			r.frame = frame + 1;
			r.endOfFrame = y is WaitForEndOfFrame;
			r.until = y is WaitForSeconds ? now + ((WaitForSeconds)y).seconds - 0.0001f : 0;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray()) {
				if (r.owner.destroyed)
					routines.Remove(r);
				else if (r.endOfFrame == endOfFrame && r.owner.gameObject.activeInHierarchy && (endOfFrame || (frame >= r.frame && now >= r.until)))
					Step(r);
			}
		}

		// Triggers only: two colliders, one a trigger, start or stop overlapping.
		static void Triggers()
		{
			// Overlap is a distance test on sphere radii, with other colliders counting as radius
			// 0, and no Rigidbody is needed, whereas Unity tests the real shapes and sends trigger
			// messages only when one of the pair has a Rigidbody.
			List<Collider> all = Live<Collider>().Where(c => c.enabled).ToList();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					bool hit = (a.isTrigger || b.isTrigger) && (a.transform.position - b.transform.position).magnitude < a.Radius + b.Radius;
					bool was = touching.Contains((a, b)) || touching.Contains((b, a));
					if (hit == was)
						continue;
					string message = hit ? "OnTriggerEnter" : "OnTriggerExit";
					touching.Remove((a, b));
					touching.Remove((b, a));
					if (hit)
						touching.Add((a, b));
					foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToArray())
						Call(m, message, b);
					foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToArray())
						Call(m, message, a);
				}
		}
	}
}
