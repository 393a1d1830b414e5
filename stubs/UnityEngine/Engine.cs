// Stand-in for the Unity engine's player loop, scenes, coroutines, time, input, resources, PlayerPrefs and log.
// `Engine` itself is the stand-in-only entry: a host or a test registers scene builders and assets with it,
// loads a scene and steps frames of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static bool deferring;
		static bool assetMode;
		static List<GameObject> created = new List<GameObject>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;

		public const float frameTime = 1f / 60f;
		public static readonly List<string> log = new List<string>();
		public static readonly List<string> errors = new List<string>();
		public static bool quit;

		public static void AddScene(string name, Action build) { scenes[name] = build; }
		public static void AddAsset(string path, Object asset) { assets[path] = asset; }

		/// <summary>Builds a prefab outside the scene (no Awake, not found by Find) and registers it under path.</summary>
		public static T Prefab<T>(string path, Func<T> build) where T : Object
		{
			assetMode = true;
			try
			{
				T asset = build();
				if (path != null)
				{
					assets[path] = asset;
				}
				return asset;
			}
			finally
			{
				assetMode = false;
			}
		}

		internal static Object Asset(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) ? asset : null;
		}

		/// <summary>Forgets every object, routine and registration: a fresh player for the next test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToArray())
			{
				DestroyNow(go);
			}
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			scenes.Clear();
			assets.Clear();
			log.Clear();
			errors.Clear();
			pendingScene = null;
			quit = false;
			Time.Reset();
			Input.Clear();
			Application.loadedLevelName = null;
		}

		/// <summary>A scene object by name or by path ("Parent/Child"), active or not; an active one first.</summary>
		public static GameObject FindAny(string path)
		{
			string[] parts = path.Split('/');
			GameObject inactive = null;
			foreach (GameObject go in objects.Where(g => g.name == parts[0]))
			{
				Transform found = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
				if (found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
				if (found != null && inactive == null)
				{
					inactive = found.gameObject;
				}
			}
			return inactive;
		}

		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			if (pendingScene != null)
			{
				LoadPending();
			}
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f && !quit; t += frameTime)
			{
				Step();
			}
		}

		public static void Step()
		{
			if (WWW.inFlight)
			{
				System.Threading.Thread.Sleep((int)(frameTime * 1000));
			}
			Time.Advance(frameTime);
			// No FixedUpdate message is sent anywhere in this loop, unlike Unity, which calls
			// FixedUpdate on enabled behaviours at its fixed time step; here physics simply steps
			// once per Step.
			Physics.Step();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.started && Live(mb))
				{
					mb.started = true;
					Send(mb, "Start");
				}
			}
			Each("Update");
			Resume(false);
			foreach (Invocation i in invokes.Where(i => i.due <= Time.time).ToArray())
			{
				invokes.Remove(i);
				if (!i.owner.destroyed)
				{
					Send(i.owner, i.method);
				}
			}
			Each("LateUpdate");
			// Coroutines waiting on WaitForEndOfFrame resume here, before OnGUI is sent, unlike
			// Unity, which resumes them after the frame's rendering and OnGUI.
			Resume(true);
			Each("OnGUI");
			GUI.clicked = null;
			foreach (KeyValuePair<Object, float> d in doomed.Where(d => d.Value <= Time.time).ToArray())
			{
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
			AsyncOperation.Step();
			LoadPending();
			Input.EndFrame();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.go.activeInHierarchy;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started && Live(mb))
				{
					Send(mb, message);
				}
			}
		}

		// Scene objects

		internal static void Register(GameObject go)
		{
			if (assetMode)
			{
				return;
			}
			go.inScene = true;
			objects.Add(go);
			if (deferring)
			{
				created.Add(go);
			}
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed)
			{
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy)
			{
				Send(mb, "OnEnable");
			}
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive)
		{
			if (!go.inScene || deferring || go.destroyed)
			{
				return;
			}
			bool now = go.activeInHierarchy;
			if (now && !wasActive)
			{
				Activate(go.transform);
			}
			else if (!now && wasActive)
			{
				Deactivate(go.transform, true);
			}
		}

		static void Activate(Transform t)
		{
			if (!t.gameObject.self)
			{
				return;
			}
			foreach (Component c in t.gameObject.components.ToArray())
			{
				Wake(c);
			}
			foreach (Transform child in t.children.ToArray())
			{
				Activate(child);
			}
		}

		/// <summary>OnDisable down the tree; below the object that went inactive, parts already inactive are skipped.</summary>
		static void Deactivate(Transform t, bool changed = false)
		{
			if (!changed && !t.gameObject.self)
			{
				return;
			}
			foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
			{
				routines.RemoveAll(r => r.owner == mb);
				if (mb.awoken && mb.enabled)
				{
					Send(mb, "OnDisable");
				}
			}
			foreach (Transform child in t.children.ToArray())
			{
				Deactivate(child);
			}
		}

		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj != null)
			{
				doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.inScene && go.activeInHierarchy)
				{
					Deactivate(go.transform);
				}
				if (go.transform.parent != null)
				{
					go.transform.parent.children.Remove(go.transform);
				}
				Obliterate(go);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && c.go.inScene && c.go.activeInHierarchy && mb.enabled && mb.awoken)
				{
					Send(mb, "OnDisable");
				}
				routines.RemoveAll(r => r.owner == c);
				// OnDestroy is sent here even to a behaviour whose Awake never ran, unlike Unity,
				// which calls OnDestroy only on objects that were active before.
				Send(c, "OnDestroy");
				c.destroyed = true;
				c.go.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		static void Obliterate(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
			{
				Obliterate(child.gameObject);
			}
			foreach (Component c in go.components)
			{
				routines.RemoveAll(r => r.owner == c);
				invokes.RemoveAll(i => i.owner == c);
				// As with a single component, OnDestroy goes to every component, awoken or not,
				// unlike Unity, which skips objects that were never active.
				Send(c, "OnDestroy");
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// Instantiate: a deep copy of the hierarchy; references inside it point to the copy.

		internal static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasDeferring = deferring;
			deferring = true;
			GameObject copy = CopyTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
			{
				if (pair.Key is Component)
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			deferring = wasDeferring;
			copy.name = source.name + "(Clone)";
			if (position.HasValue)
			{
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation.Value;
			}
			if (!deferring && copy.inScene)
			{
				foreach (GameObject go in map.Values.OfType<GameObject>())
				{
					created.Remove(go);
					if (go.activeInHierarchy)
					{
						foreach (Component c in go.components.ToArray())
						{
							Wake(c);
						}
					}
				}
			}
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.self = source.self;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.go = copy;
				copy.components.Add(d);
				map[c] = d;
			}
			foreach (Transform child in source.transform.children)
			{
				Transform t = CopyTree(child.gameObject, map).transform;
				t.parentTransform = copy.transform;
				copy.transform.children.Add(t);
			}
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (Type type = source.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				bool engine = type.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					if (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)))
					{
						f.SetValue(target, Map(f.GetValue(source), map));
					}
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray)
			{
				return Serializable(t.GetElementType());
			}
			if (t.IsGenericType)
			{
				return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			}
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Namespace == "UnityEngine" || t.IsSerializable;
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null)
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(Map(array.GetValue(i), map), i);
				}
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(Map(item, map));
				}
				return copy;
			}
			if (value != null && value.GetType().IsClass && value.GetType().IsSerializable && !(value is string))
			{
				object copy = Activator.CreateInstance(value.GetType(), true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		// Messages: found by name on the most derived class, private or not.

		internal static MethodInfo Find(Type type, string name, int argc = 0)
		{
			string key = type.FullName + ":" + name + ":" + argc;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
				}
				methods[key] = found;
			}
			return found;
		}

		internal static bool Send(object target, string name, params object[] args)
		{
			MethodInfo method = Find(target.GetType(), name, args.Length);
			if (method == null && args.Length == 1)
			{
				method = Find(target.GetType(), name, 0);
				args = new object[0];
			}
			if (method == null)
			{
				return false;
			}
			try
			{
				ParameterInfo[] parameters = method.GetParameters();
				for (int i = 0; i < args.Length; i++)
				{
					if (args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(args[i]) && args[i] is IConvertible)
					{
						args[i] = Convert.ChangeType(args[i], parameters[i].ParameterType);
					}
				}
				object result = method.Invoke(target, args);
				if (result is IEnumerator && target is MonoBehaviour)
				{
					StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
				}
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					routines.Remove(c);
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				c.done = true;
				routines.Remove(c);
				return;
			}
			c.frame = Time.frameCount;
			c.wait = c.routine.Current;
			WaitForSeconds seconds = c.wait as WaitForSeconds;
			if (seconds != null)
			{
				c.until = Time.time + seconds.seconds;
			}
			if (!routines.Contains(c))
			{
				routines.Add(c);
			}
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (!routines.Contains(c))
				{
					continue;
				}
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy)
				{
					routines.Remove(c);
					continue;
				}
				if (c.wait is WaitForEndOfFrame ? endOfFrame : !endOfFrame && Ready(c))
				{
					Advance(c);
				}
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.wait is Coroutine)
			{
				return ((Coroutine)c.wait).done;
			}
			if (c.wait is WWW)
			{
				return ((WWW)c.wait).isDone;
			}
			if (c.wait is AsyncOperation)
			{
				return ((AsyncOperation)c.wait).isDone;
			}
			if (c.wait is WaitForSeconds)
			{
				return Time.time >= c.until;
			}
			return Time.frameCount > c.frame;
		}

		// Scenes

		internal static void RequestScene(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingScene = name;
		}

		static void LoadPending()
		{
			string name = pendingScene;
			if (name == null)
			{
				return;
			}
			pendingScene = null;
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToArray())
			{
				DestroyNow(go);
			}
			doomed.RemoveAll(d => d.Key.destroyed);
			Application.loadedLevelName = name;
			deferring = true;
			created.Clear();
			try
			{
				scenes[name]();
			}
			finally
			{
				deferring = false;
			}
			foreach (GameObject go in created.ToArray())
			{
				if (go.activeInHierarchy && !go.destroyed)
				{
					foreach (Component c in go.components.ToArray())
					{
						Wake(c);
					}
				}
			}
			created.Clear();
			Debug.Log("Loaded scene " + name);
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		static List<AsyncOperation> loading = new List<AsyncOperation>();
		internal string scene;
		public bool allowSceneActivation = true;
		public float progress;
		public bool isDone;

		internal AsyncOperation(string scene)
		{
			this.scene = scene;
			loading.Add(this);
		}

		internal static void Step()
		{
			foreach (AsyncOperation op in loading.ToArray())
			{
				// Progress rises by a fixed 0.3 per Step (0.3, 0.6, then capped at 0.9), unlike
				// Unity, where it follows the real load. With allowSceneActivation true the
				// operation is done on its third Step. Engine.Step runs this before LoadPending,
				// so the scene is requested and loaded at the end of that same frame.
				op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
				if (op.progress >= 0.9f && op.allowSceneActivation)
				{
					loading.Remove(op);
					op.progress = 1f;
					op.isDone = true;
					Engine.RequestScene(op.scene);
				}
			}
		}
	}

	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
		public static float timeScale = 1f;
		public static int frameCount;

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			// This advances by the fixed frame time, not by wall-clock time as in Unity, so the
			// sleeps Step makes while a WWW is in flight do not show here.
			realtimeSinceStartup += dt;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0;
			timeScale = 1;
			frameCount = 0;
		}
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static int targetFrameRate;

		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return new AsyncOperation(name); }

		/// <summary>
		/// Only a log line is written, unlike Unity, which opens the URL.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			PlayerPrefs.Save();
			Engine.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Engine.log.Add(line);
			Console.WriteLine(line);
		}

		public static void LogWarning(object message) { Log("Warning: " + message); }

		public static void LogError(object message)
		{
			Engine.errors.Add(message.ToString());
			Log("Error: " + message);
		}

		public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}

	public enum KeyCode
	{
		None, Escape, Space, Return, Backspace, Tab, UpArrow, DownArrow, LeftArrow, RightArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static List<Touch> current = new List<Touch>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static int touchCount { get { return current.Count; } }
		public static Touch[] touches { get { return current.ToArray(); } }
		public static Touch GetTouch(int index) { return current[index]; }

		/// <summary>Stand-in only: the host presses a key for the next frame.</summary>
		public static void Press(KeyCode key) { down.Add(key); }

		/// <summary>Stand-in only: a finger goes down or moves to a screen point (pixels, origin bottom left).</summary>
		public static void SetTouch(int finger, Vector2 position)
		{
			int i = current.FindIndex(t => t.fingerId == finger);
			Touch touch = new Touch { fingerId = finger, position = position, phase = TouchPhase.Began, tapCount = 1 };
			if (i < 0)
			{
				current.Add(touch);
				return;
			}
			touch.phase = TouchPhase.Moved;
			touch.deltaPosition = position - current[i].position;
			current[i] = touch;
		}

		/// <summary>Stand-in only: a finger is lifted; it reads Ended for one frame.</summary>
		public static void EndTouch(int finger)
		{
			int i = current.FindIndex(t => t.fingerId == finger);
			if (i >= 0)
			{
				Touch touch = current[i];
				touch.phase = TouchPhase.Ended;
				touch.deltaPosition = Vector2.zero;
				current[i] = touch;
			}
		}

		/// <summary>No key pressed, no finger down: a fresh player.</summary>
		internal static void Clear()
		{
			down.Clear();
			current.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
			current.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < current.Count; i++)
			{
				Touch touch = current[i];
				touch.phase = TouchPhase.Stationary;
				touch.deltaPosition = Vector2.zero;
				current[i] = touch;
			}
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Object asset = Engine.Asset(path);
			if ((object)asset != null)
			{
				return asset;
			}
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			// A file found on disk comes back as a TextAsset holding its text, whatever its
			// extension, unlike Unity, which returns the imported asset in its own type.
			return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}

		public static T Load<T>(string path) where T : Object
		{
			Object asset = Load(path);
			GameObject prefab = asset as GameObject;
			return prefab != null && typeof(Component).IsAssignableFrom(typeof(T)) ? prefab.GetComponent(typeof(T)) as T : asset as T;
		}
	}

	/// <summary>Saved to one file; the environment variable PLAYERPREFS_PATH points it elsewhere.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
				return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game.prefs") : path;
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int tab = line.IndexOf('\t');
							values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
					}
				}
				return values;
			}
		}

		/// <summary>Stand-in only: forget what was read, so the next access reads the file again.</summary>
		public static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { int v; return HasKey(key) && int.TryParse(Values[key], out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? Values[key] : defaultValue; }

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float v;
			return HasKey(key) && float.TryParse(Values[key], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}
}
