// Stand-in for the game engine's player loop (the engine is not served by any registry): the host
// side that the Player example and the tests drive. It holds the scene list in build order, loads
// scenes, steps frames (Start, FixedUpdate and physics, Update, coroutines, OnGUI, destroys, level
// load), clones objects for Instantiate, sends messages and takes the host's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		public static readonly List<KeyValuePair<LogType, string>> log = new List<KeyValuePair<LogType, string>>();
		public static bool quit;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int loadedLevel = -1;
		internal static string loadedLevelName = "";
		internal static int frame;
		static bool building;
		static int pendingLoad = -1;
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Queue<Action> input = new Queue<Action>();

		// Each test starts the engine afresh with its own PlayerPrefs file.
		public static void Reset(string playerPrefsFile)
		{
			foreach (GameObject g in objects.ToList())
				foreach (Component c in g.components)
					c.destroyed = g.destroyed = true;
			objects.Clear();
			toDestroy.Clear();
			input.Clear();
			log.Clear();
			quit = false;
			pendingLoad = -1;
			loadedLevel = -1;
			Time.Reset();
			Input.Clear();
			Physics.Clear();
			PlayerPrefs.Open(playerPrefsFile);
			Application.logCallback = null;
			Application.platform = RuntimePlatform.WindowsPlayer;
			Application.isPlaying = true;
		}

		public static void Load(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0)
				throw new ArgumentException("No scene " + name);
			Load(index);
		}

		static void Load(int index)
		{
			foreach (GameObject g in objects.ToList())
				if (!g.destroyed && g.transform.parent == null && !g.kept)
				{
					if (g.prefab)
						foreach (Transform t in g.transform.Walk())
							Forget(t.gameObject);
					else
						DestroyNow(g);
				}
			loadedLevel = index;
			loadedLevelName = scenes[index].Key;
			int first = objects.Count;
			building = true;
			try
			{
				scenes[index].Value();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject g in objects.Skip(first).ToList())
				if (g.transform.parent == null)
					Activated(g);
			System.Console.WriteLine("Loaded " + loadedLevelName);
		}

		internal static void RequestLoad(int index, string name)
		{
			if (index < 0 || index >= scenes.Count || scenes[index].Value == null)
				Debug.LogError("Level '" + (name ?? (index >= 0 && index < scenes.Count ? scenes[index].Key : "")) + "' (" + index + ") couldn't be loaded because it has not been added to the build settings.");
			else
				pendingLoad = index;
		}
		internal static void RequestLoad(string name) { RequestLoad(scenes.FindIndex(s => s.Key == name), name); }

		// Objects the builder makes as templates: no calls, not found by tag or ray.
		public static void Prefab(GameObject go)
		{
			foreach (Transform t in go.transform.Walk())
				t.gameObject.prefab = true;
		}

		public static GameObject[] Objects() { return Live().ToArray(); }
		public static GUIControl[] Controls() { return GUI.controls.ToArray(); }
		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && !g.prefab && g.activeInHierarchy); }
		static IEnumerable<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => !b.destroyed).ToList(); }

		internal static void Register(GameObject go) { objects.Add(go); }
		static void Forget(GameObject go) { go.destroyed = true; objects.Remove(go); }

		internal static void Added(Component c)
		{
			if (!building && c is MonoBehaviour b && !c.gameObject.prefab && c.gameObject.activeInHierarchy)
				Awake(b);
		}

		internal static void Activated(GameObject go)
		{
			if (building || go.prefab)
				return;
			foreach (Transform t in go.transform.Walk())
				if (t.gameObject.activeInHierarchy)
					foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
						Awake(b);
		}

		static void Awake(MonoBehaviour b)
		{
			if (b.awoken || b.destroyed)
				return;
			b.awoken = true;
			Call(b, "Awake");
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !quit; i++)
				Frame();
		}

		public static void Frame()
		{
			frame++;
			Time.Step();
			Input.Clear();
			if (input.Count > 0)
				input.Dequeue()();
			foreach (var b in Behaviours())
				if (b.awoken && !b.started && b.enabled && !b.destroyed)
				{
					b.started = true;
					Call(b, "Start");
				}
			// FixedUpdate and the physics step run exactly once per frame while timeScale is above
			// zero, whereas the engine runs them zero or several times per frame to keep a fixed
			// timestep.
			if (Time.timeScale > 0)
			{
				Broadcast("FixedUpdate");
				Physics.Step();
			}
			Broadcast("Update");
			// A coroutine goes on from the frame after the one it started in.
			foreach (var b in Behaviours())
				foreach (var c in b.coroutines.ToList())
					if (b.coroutines.Contains(c) && c.frame != frame && !Run(b, c))
						b.coroutines.Remove(c);
			GUI.BeginFrame();
			Broadcast("OnGUI");
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingLoad >= 0)
			{
				int index = pendingLoad;
				pendingLoad = -1;
				Load(index);
			}
		}

		// To each started, enabled behaviour of the live objects, unless an earlier one destroyed it.
		static void Broadcast(string message)
		{
			foreach (var b in Behaviours())
				if (b.started && b.enabled && !b.destroyed)
					Call(b, message);
		}

		/// <summary>
		/// Any yielded value resumes the routine on the next frame here, since Current is never
		/// read, whereas the engine holds a coroutine on wait instructions such as a timed wait.
		/// </summary>
		static bool Run(MonoBehaviour b, Coroutine c)
		{
			try
			{
				return c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
		}

		// A click is a press in one frame and a release in the next.
		public static void Click(float x, float y) { Drag(x, y, x, y); }
		public static void Drag(float x1, float y1, float x2, float y2)
		{
			input.Enqueue(() => Input.Press(new Vector2(x1, y1)));
			input.Enqueue(() => Input.Release(new Vector2(x2, y2)));
			Frames(2);
		}
		public static void Key(KeyCode key)
		{
			input.Enqueue(() => Input.KeyDown(key));
			Frame();
		}

		public static void Quit()
		{
			foreach (var b in objects.Where(g => !g.destroyed && !g.prefab).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
				if (b.awoken)
					Call(b, "OnApplicationQuit");
			quit = true;
		}

		// The editor's gizmo pass: OnDrawGizmos on each live behaviour, OnDrawGizmosSelected on the selected object's.
		public static List<string> DrawGizmos(GameObject selected)
		{
			Gizmos.drawn.Clear();
			foreach (var b in Behaviours())
				Call(b, "OnDrawGizmos");
			if (selected)
				foreach (var b in selected.components.OfType<MonoBehaviour>().ToList())
					Call(b, "OnDrawGizmosSelected");
			return Gizmos.drawn.ToList();
		}

		static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (!methods.TryGetValue(key, out var found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
				methods[key] = found = list.ToArray();
			}
			return found;
		}

		internal static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Methods(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m != null)
				Invoke(b, m, new object[0]);
		}

		// The one-argument form that takes the value, else the one without arguments.
		internal static bool Send(MonoBehaviour b, string name, object value)
		{
			MethodInfo[] found = Methods(b.GetType(), name);
			MethodInfo m = found.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
			if (m != null)
				Invoke(b, m, new[] { value });
			else if ((m = found.FirstOrDefault(x => x.GetParameters().Length == 0)) != null)
				Invoke(b, m, new object[0]);
			return m != null;
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(b, args);
				// Any message that returns an IEnumerator becomes a coroutine here, Update
				// included, whereas the engine takes this only for some messages such as Start and
				// rejects an Update coroutine.
				if (result is IEnumerator routine)
					b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Destroy(Object obj)
		{
			if (obj && !toDestroy.Contains(obj))
				toDestroy.Add(obj);
		}

		/// <summary>
		/// A Transform passed here is skipped without a word, whereas the engine logs an error that
		/// a Transform can't be destroyed.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject go)
			{
				var all = go.transform.Walk().ToList();
				foreach (Transform t in all)
					foreach (var b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
						Gone(b);
				go.transform.Detach();
				foreach (Transform t in all)
				{
					foreach (Component c in t.gameObject.components)
						c.destroyed = true;
					Forget(t.gameObject);
				}
			}
			else if (obj is Component c && !(obj is Transform))
			{
				if (c is MonoBehaviour b)
					Gone(b);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		static void Gone(MonoBehaviour b)
		{
			if (!b.awoken || b.destroyed)
				return;
			if (b.enabled && b.gameObject.activeInHierarchy)
				Call(b, "OnDisable");
			Call(b, "OnDestroy");
			b.coroutines.Clear();
		}

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = Clone(source, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, pair.Value, from.GetType(), map);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Activated(clone);
			return map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			map[source] = go;
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			go.hideFlags = source.hideFlags;
			Transform t = go.transform, from = source.transform;
			map[from] = t;
			t.localPosition = from.localPosition;
			t.localRotation = from.localRotation;
			t.localScale = from.localScale;
			foreach (Component c in source.components.Skip(1))
				if (!c.destroyed)
					map[c] = go.Add(c.GetType());
			foreach (Transform child in from.children)
				Clone(child.gameObject, map).transform.Attach(t);
			return go;
		}

		// Public and [SerializeField] fields, as the engine serializes them.
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serialized(f.FieldType))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray)
				return Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serialized(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				// A null value stays null in the clone, also for a field of a [Serializable] class
				// type, which the engine's serializer fills with a new instance instead.
				case null:
					return null;
				case Object o:
					return map.TryGetValue(o, out var mapped) ? mapped : o;
				case Array a:
					var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++)
						array.SetValue(CopyValue(a.GetValue(i), map), i);
					return array;
				case IList l when value.GetType().IsGenericType:
					var list = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in l)
						list.Add(CopyValue(item, map));
					return list;
				case string _:
					return value;
			}
			Type type = value.GetType();
			if (type.IsValueType)
				return value;
			object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, copy, type, map);
			return copy;
		}
	}
}
