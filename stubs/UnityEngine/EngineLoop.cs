// Stands in for the Unity engine's player loop and its Time, Input and coroutine API. EngineLoop is not
// Unity's: it is the hook the Player and the tests drive (one Frame() per call, Reset() between scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static string resourcesRoot, persistentDataPath;

		internal class Pending { public MonoBehaviour target; public string method; public float due; }

		/// <summary>Application.LoadLevel(name) calls it.</summary>
		public static Action<string> LevelLoader;
		/// <summary>Set by Application.Quit().</summary>
		public static bool QuitRequested;
		public static SystemLanguage SystemLanguage = Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;

		/// <summary>The Assets/Resources folder Resources.Load reads.</summary>
		public static string ResourcesRoot
		{
			get { return resourcesRoot ?? (resourcesRoot = FindResources(Directory.GetCurrentDirectory()) ?? FindResources(AppContext.BaseDirectory) ?? Path.Combine("Assets", "Resources")); }
			set { resourcesRoot = value; }
		}

		/// <summary>What Application.persistentDataPath returns; env GAME_DATA_PATH, else ./save.</summary>
		public static string PersistentDataPath
		{
			get
			{
				persistentDataPath ??= Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
				Directory.CreateDirectory(persistentDataPath);
				return persistentDataPath;
			}
			set { persistentDataPath = value; }
		}

		public static IEnumerable<GameObject> AllGameObjects { get { return objects.Where(g => !g.destroyed); } }

		static string FindResources(string dir)
		{
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources"))) return Path.Combine(d.FullName, "Assets", "Resources");
			return null;
		}

		/// <summary>One frame: Start, Update, FixedUpdate, LateUpdate, due invokes, coroutines, destroys; then the clock moves on.</summary>
		public static void Frame()
		{
			MonoBehaviour[] all = behaviours.ToArray();
			foreach (MonoBehaviour b in all)
			{
				if (Live(b) && !b.started)
				{
					b.started = true;
					Message(b, "Start");
				}
			}
			// Update runs before FixedUpdate here, and FixedUpdate runs exactly once per frame;
			// Unity runs FixedUpdate first, as many times as fixed steps fell due, which may be
			// zero or several.
			foreach (string step in new[] { "Update", "FixedUpdate", "LateUpdate" })
				foreach (MonoBehaviour b in all)
					if (b.started && Live(b)) Message(b, step);
			foreach (Pending p in invokes.ToArray())
			{
				if (p.due > Time.time || !invokes.Remove(p) || p.target.destroyed) continue;
				if (!Message(p.target, p.method)) Debug.LogError("Trying to Invoke method: " + p.target.GetType().Name + "." + p.method + " couldn't be called.");
			}
			// Coroutines resume only after LateUpdate and the due invokes; Unity resumes those
			// waiting on null or on WaitForSeconds after Update and before LateUpdate.
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if (!co.done && co.frame != Time.frameCount && co.Ready()) Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			Input.EndFrame();
			Time.now += Time.deltaTime;
			Time.frameCount++;
		}

		/// <summary>Drops every object (no callbacks), pending invokes and coroutines, input, and sets the clock to 0.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			coroutines.Clear();
			Input.Clear();
			Time.now = Time.levelLoadTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			QuitRequested = false;
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.on && b.go.activeInHierarchy; }

		internal static List<GameObject> Subtree(GameObject g)
		{
			List<GameObject> list = new List<GameObject> { g };
			for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.children.Select(t => t.gameObject));
			return list;
		}

		internal static Component Attach(GameObject g, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = g;
			g.components.Add(c);
			if (c is MonoBehaviour b) behaviours.Add(b);
			return c;
		}

		/// <summary>Makes the change, then runs Awake/OnEnable or OnDisable on each object whose activeInHierarchy it turned.</summary>
		internal static void ChangeActive(GameObject root, Action change)
		{
			List<GameObject> nodes = Subtree(root);
			bool[] before = nodes.Select(n => n.activeInHierarchy).ToArray();
			change();
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i].activeInHierarchy == before[i]) continue;
				foreach (Component c in nodes[i].components.ToArray())
				{
					if (!before[i]) Wake(c);
					else if (c is MonoBehaviour b && b.awoken && b.on) Message(b, "OnDisable");
				}
			}
		}

		internal static void Wake(Component c)
		{
			if (!(c is MonoBehaviour b) || b.destroyed || !b.go.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Message(b, "Awake");
			}
			if (b.on && b.go.activeInHierarchy) Message(b, "OnEnable");
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			// Unity refuses to destroy a Transform and logs an error; this stub skips it without
			// any message.
			if (o is Transform) return;
			if (o is Component c)
			{
				if (c is MonoBehaviour b && b.awoken)
				{
					if (b.on && b.go.activeInHierarchy) Message(b, "OnDisable");
					Message(b, "OnDestroy");
				}
				c.go.components.Remove(c);
				c.destroyed = true;
				return;
			}
			if (!(o is GameObject g))
			{
				o.destroyed = true;
				return;
			}
			List<GameObject> nodes = Subtree(g);
			foreach (GameObject n in nodes)
				foreach (MonoBehaviour b in n.components.OfType<MonoBehaviour>().ToArray())
					if (b.awoken && b.on && n.activeInHierarchy) Message(b, "OnDisable");
			foreach (GameObject n in nodes)
			{
				foreach (Component k in n.components.ToArray())
				{
					if (k is MonoBehaviour b && b.awoken) Message(b, "OnDestroy");
					k.destroyed = true;
				}
				n.destroyed = true;
			}
			g.transform.SetParentRaw(null);
		}

		/// <summary>A method by name taking that many arguments, private or public, declared on the class or a base.</summary>
		static MethodInfo FindMethod(Type type, string name, int args)
		{
			if (!methods.TryGetValue((type, name, args), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				methods[(type, name, args)] = m;
			}
			return m;
		}

		/// <summary>Calls the script method; an exception in it is printed as an error line, as Unity's console does.</summary>
		static object Call(MonoBehaviour target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (Exception e)
			{
				LogException(e is TargetInvocationException t ? t.InnerException : e);
				return null;
			}
		}

		internal static void LogException(Exception e)
		{
			string at = e.TargetSite == null ? "" : " (at " + e.TargetSite.DeclaringType?.Name + "." + e.TargetSite.Name + ")";
			Debug.LogError(e.GetType().Name + ": " + e.Message + at);
		}

		/// <summary>Calls a message method such as Start or Update if the script has one; a returned IEnumerator runs as a coroutine.</summary>
		internal static bool Message(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 0);
			if (m == null) return false;
			if (Call(b, m, null) is IEnumerator e) b.StartCoroutine(e);
			return true;
		}

		/// <summary>SendMessage to one object: each script with the method gets it, with the value if the method takes one.</summary>
		internal static bool Send(GameObject g, string name, object value)
		{
			bool found = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo m = value == null ? null : FindMethod(b.GetType(), name, 1);
				if (m != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) Call(b, m, new[] { value });
				else if ((m = FindMethod(b.GetType(), name, 0)) != null) Call(b, m, null);
				else continue;
				found = true;
			}
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			try
			{
				co.done = !co.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				co.done = true;
			}
			if (!co.done && co.routine.Current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
		}

		/// <summary>Instantiate: a GameObject (or a component's object) is copied with its children and components, and
		/// references into the copied tree point into the copy; an asset is copied field by field.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.go;
			if (source == null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(source, map);
			foreach (KeyValuePair<object, object> p in map.ToArray())
				if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			foreach (GameObject g in Subtree(root))
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) Wake(c);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject g, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf };
			map[g] = copy;
			map[g.transform] = copy.transform;
			copy.transform.localPosition = g.transform.localPosition;
			copy.transform.localRotation = g.transform.localRotation;
			copy.transform.localScale = g.transform.localScale;
			foreach (Component c in g.components.Where(c => !(c is Transform)))
				map[c] = Attach(copy, c.GetType());
			foreach (Transform child in g.transform.children)
				CopyTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
			return copy;
		}

		// Fields copied as Unity serializes them: public ones (and any field of a stand-in), of a value, string,
		// engine object, array or list type, or a [Serializable] class (shared, not copied).
		static void CopyFields(Component from, object to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).on = b.on;
			for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Object).Assembly) && Serialized(f.FieldType))
						f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return Serialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Namespace == "UnityEngine"
				|| t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) copy.Add(Remap(e, map));
				return copy;
			}
			// A [Serializable] class instance is returned as it is, so the original and the clone
			// share one object; Unity's Instantiate gives the clone its own copy.
			return v;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
		internal float resumeAt;

		// yield return null resumes next frame; WaitForSeconds once Time.time reaches its end; a WWW when done;
		// a Coroutine when it has finished.
		internal bool Ready()
		{
			object y = routine.Current;
			if (y is WaitForSeconds) return Time.time >= resumeAt;
			if (y is WWW w) return w.WaitDone();
			if (y is Coroutine c) return c.done;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Game time: it advances by deltaTime (fixedDeltaTime * timeScale) each EngineLoop.Frame().</summary>
	public static class Time
	{
		internal static double now, levelLoadTime;

		public static float time { get { return (float)now; } }
		/// <summary>
		/// A fixed step each frame, scaled: with the defaults, 0.02 * 1 gives 0.02 seconds per
		/// frame; Unity measures the real time since the last frame instead.
		/// </summary>
		public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// Nothing in this stub reads this value, so deltaTime is never capped; in Unity it is the
		/// largest deltaTime a frame can report.
		/// </summary>
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
		public static float timeSinceLevelLoad { get { return (float)(now - levelLoadTime); } }
	}

	public enum KeyCode { None = 0, Return = 13, Escape = 27, C = 99, L = 108, N = 110, S = 115 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Touch(Vector2 position, TouchPhase phase)
		{
			this.position = position;
			this.phase = phase;
		}

		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	/// <summary>Input state set by the Player through SetAxis/SetButton/SetKey/SetTouches; Down and Up last one frame.</summary>
	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> buttons = new HashSet<string>(), buttonsDown = new HashSet<string>(), buttonsUp = new HashSet<string>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0];

		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static void SetAxis(string name, float v) { axes[name] = v; }
		public static void SetTouches(params Touch[] touches) { touchList = touches; }

		public static void SetButton(string name, bool down)
		{
			if (down ? buttons.Add(name) : buttons.Remove(name)) (down ? buttonsDown : buttonsUp).Add(name);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down ? keys.Add(key) : keys.Remove(key)) (down ? keysDown : keysUp).Add(key);
		}

		internal static void EndFrame()
		{
			buttonsDown.Clear();
			buttonsUp.Clear();
			keysDown.Clear();
			keysUp.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			axes.Clear();
			buttons.Clear();
			keys.Clear();
			touchList = new Touch[0];
		}
	}
}
