// Stand-in for the Unity engine's player loop and its static services (Time, Application,
// Resources, Input, PlayerPrefs, Debug, GUILayout, Handheld). The host registers scenes and
// prefabs, then runs frames on a simulated clock (1/60 s a frame) so runs repeat exactly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's side of the engine: scenes, prefabs, the frame loop and a full reset.</summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static List<GameObject> all = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool buildingPrefab, buildingScene;
		/// <summary>Exceptions thrown by scripts since the last reset.</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static string pendingScene;
		internal static AsyncOperation pendingAsync;
		static float fixedAccumulator;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Clears every object, scene, prefab, the clock, input and settings; data lives in dataPath.</summary>
		public static void Reset(string dataPath)
		{
			foreach (GameObject go in all.ToArray()) go.destroyed = true;
			foreach (GameObject go in all) foreach (Component c in go.components) c.destroyed = true;
			all.Clear();
			destroyQueue.Clear();
			errors.Clear();
			scenes.Clear();
			prefabs.Clear();
			prefabBuilders.Clear();
			pendingScene = null;
			pendingAsync = null;
			fixedAccumulator = 0;
			Time.Reset();
			Input.Reset();
			Random.seed = 1;
			Application.quitRequested = false;
			Application.loadedLevelName = "";
			Application.persistentDataPath = Path.GetFullPath(dataPath);
			Directory.CreateDirectory(Application.persistentDataPath);
			Handheld.lastMovie = null;
			PlayerPrefs.Load();
			Physics2D.Reset();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		/// <summary>The builder runs once, on first Resources.Load; what it makes never runs.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }
		public static bool HasScene(string name) { return scenes.ContainsKey(name); }

		internal static GameObject LoadPrefab(string path)
		{
			GameObject p;
			if (prefabs.TryGetValue(path, out p)) return p;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(path, out build)) throw new ArgumentException("Unknown resource: " + path);
			bool was = buildingPrefab;
			buildingPrefab = true;
			try { p = build(); } finally { buildingPrefab = was; }
			foreach (GameObject go in p.transform.Tree()) { go.isPrefab = true; all.Remove(go); }
			prefabs[path] = p;
			return p;
		}

		/// <summary>Loads a scene now, as the start of the program does.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("Unknown scene: " + name);
			foreach (GameObject go in all.ToArray()) if (go.transform.parentField == null && !go.keep && !go.isPrefab) DestroyNow(go);
			Application.loadedLevelName = name;
			int first = all.Count;
			buildingScene = true;
			try { build(); } finally { buildingScene = false; }
			foreach (GameObject go in all.GetRange(first, all.Count - first)) if (go.transform.parentField == null) Wake(go);
		}

		/// <summary>Every object in the scene (prefabs left out), active or not.</summary>
		public static IEnumerable<GameObject> Objects() { return Live(); }

		internal static IEnumerable<GameObject> Live()
		{
			foreach (GameObject go in all.ToArray()) if (!go.destroyed && !go.isPrefab) yield return go;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in Live())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.awoken && mb.enabled) l.Add(mb);
				}
			}
			return l;
		}

		/// <summary>Awake (then OnEnable) for every component of the tree that is active in the scene.</summary>
		internal static void Wake(GameObject root, bool reenable = false)
		{
			if (buildingScene || root.isPrefab || root.destroyed) return;
			foreach (GameObject go in root.transform.Tree())
			{
				if (!go.activeInHierarchy || go.destroyed) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed || !go.activeInHierarchy) continue;
					if (!mb.awoken)
					{
						mb.awoken = true;
						CallLifecycle(mb, "Awake");
						if (mb.enabled && !mb.destroyed) CallLifecycle(mb, "OnEnable");
					}
					else if (reenable && mb.enabled) CallLifecycle(mb, "OnEnable");
				}
			}
		}

		internal static void Sleep(GameObject root)
		{
			foreach (GameObject go in root.transform.Tree())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && mb.enabled && !mb.destroyed) CallLifecycle(mb, "OnDisable");
				}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			methods[key] = m;
			return m;
		}

		internal static void CallLifecycle(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m != null) Call(mb, m, arg == null ? null : new object[] { arg });
		}

		internal static void Call(Component target, MethodInfo m, object[] args)
		{
			if (m.GetParameters().Length == 0) args = null;
			else if (args == null) args = new object[] { m.GetParameters()[0].HasDefaultValue ? m.GetParameters()[0].DefaultValue : null };
			object r;
			try { r = m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				// As in Unity, a script's exception is logged and the frame goes on.
				errors.Add(e.InnerException);
				Debug.LogError(e.InnerException);
				return;
			}
			if (r is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is Transform) return;
				if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) CallLifecycle((MonoBehaviour)c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			List<GameObject> tree = new List<GameObject>(go.transform.Tree());
			foreach (GameObject g in tree)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) CallLifecycle((MonoBehaviour)c, "OnDestroy");
			if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				all.Remove(g);
			}
		}

		/// <summary>One frame: Start, FixedUpdate steps with physics, Update, coroutines, LateUpdate,
		/// OnGUI, then destroys and scene loads.</summary>
		public static void Step()
		{
			Time.BeginFrame();
			// Objects made by a Start get theirs in the same pass, before the frame's physics, as in Unity.
			for (int n = -1; n != all.Count; )
			{
				n = all.Count;
				foreach (MonoBehaviour mb in Behaviours()) if (!mb.started && !mb.destroyed) { mb.started = true; CallLifecycle(mb, "Start"); }
			}
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try
				{
					Run("FixedUpdate");
					Physics2D.Step(Time.fixedDeltaTime);
				}
				finally { Time.inFixedStep = false; }
			}
			Run("Update");
			foreach (MonoBehaviour mb in Behaviours())
				foreach (Coroutine co in mb.coroutines.ToArray())
				{
					try { co.Advance(); }
					catch (Exception e) { co.done = true; errors.Add(e); Debug.LogError(e); }
					if (co.done) mb.coroutines.Remove(co);
				}
			Run("LateUpdate");
			Input.inGui = true;
			Run("OnGUI");
			Input.inGui = false;
			EndFrame();
			Input.EndFrame();
		}

		static void Run(string name)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) CallLifecycle(mb, name);
		}

		static void EndFrame()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] q = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in q) DestroyNow(o);
			}
			if (pendingAsync != null)
			{
				pendingAsync.progress = Math.Min(1f, pendingAsync.progress + 0.25f);
				if (pendingAsync.progress >= 1f) { pendingAsync.isDone = true; pendingScene = pendingAsync.sceneName; pendingAsync = null; }
			}
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadScene(s);
			}
		}

		public static void RunFrames(int frames) { for (int i = 0; i < frames && !Application.quitRequested; i++) Step(); }
		public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds / FrameTime - 1e-4)); }
	}

	public static class Time
	{
		static float scale = 1, frameDelta;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		internal static bool inFixedStep;
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float timeScale
		{
			get { return scale; }
			set { if (value < 0) throw new ArgumentException("timeScale"); scale = value; }
		}
		internal static void Reset() { scale = 1; frameDelta = 0; time = 0; realtimeSinceStartup = 0; frameCount = 0; fixedDeltaTime = 0.02f; }
		internal static void BeginFrame()
		{
			// Unlike Unity, where deltaTime is the measured length of the last frame, every frame
			// here lasts exactly FrameTime times timeScale. realtimeSinceStartup also advances by
			// the fixed FrameTime instead of by wall-clock time.
			frameDelta = Engine.FrameTime * scale;
			time += frameDelta;
			realtimeSinceStartup += Engine.FrameTime;
			frameCount++;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		internal static bool quitRequested;
		public static string loadedLevelName { get; internal set; }
		public static string persistentDataPath { get; internal set; }
		public static bool isQuitting { get { return quitRequested; } }
		/// <summary>
		/// This only sets a flag, which stops Engine.RunFrames before its next frame, where Unity's
		/// Quit closes the player.
		/// </summary>
		public static void Quit() { quitRequested = true; }
		/// <summary>Swaps the scene at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			if (!Engine.HasScene(name)) throw new ArgumentException("Unknown scene: " + name);
			Engine.pendingScene = name;
		}
		/// <summary>Progress climbs to 1 over four frames, then the same swap as LoadLevel.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			if (!Engine.HasScene(name)) throw new ArgumentException("Unknown scene: " + name);
			// As in Unity, a request still running ends as done; the later scene wins.
			if (Engine.pendingAsync != null) { Engine.pendingAsync.progress = 1; Engine.pendingAsync.isDone = true; }
			Engine.pendingAsync = new AsyncOperation { sceneName = name };
			return Engine.pendingAsync;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Unity returns null for a path with no asset, but an unregistered path throws
		/// ArgumentException here.
		/// </summary>
		public static Object Load(string path) { return Engine.LoadPrefab(path); }
	}

	/// <summary>
	/// Only Escape is defined, where Unity's KeyCode lists every key.
	/// </summary>
	public enum KeyCode { Escape }

	/// <summary>A device stand-in: the host sets what the player does for the next frame.</summary>
	public static class Input
	{
		static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static HashSet<string> guiClicks = new HashSet<string>();
		internal static bool inGui;
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		/// <summary>No step presses the mouse: MovieCtrl's tap-to-skip is unreachable in the game.</summary>
		public static bool GetMouseButtonDown(int button) { return false; }
		public static void ReleaseKey(KeyCode key) { keysUp.Add(key); }
		public static void ClickGui(string label) { guiClicks.Add(label); }
		internal static bool GuiClicked(string label) { return inGui && guiClicks.Contains(label); }
		internal static void EndFrame() { keysUp.Clear(); guiClicks.Clear(); }
		internal static void Reset() { EndFrame(); acceleration = Vector3.zero; mousePosition = Vector3.zero; }
	}

	public static class GUILayout
	{
		/// <summary>
		/// This draws nothing and ignores layout. It returns true only while OnGUI runs in a frame
		/// for which the host called Input.ClickGui with this exact label.
		/// </summary>
		public static bool Button(string label) { return Input.GuiClicked(label); }
	}

	public enum FullScreenMovieControlMode { CancelOnInput, Hidden }

	public static class Handheld
	{
		public static string lastMovie;
		/// <summary>
		/// This records the path and returns at once, ignoring bg and mode and playing no movie,
		/// where Unity plays the movie full screen.
		/// </summary>
		public static void PlayFullScreenMovie(string path, Color bg, FullScreenMovieControlMode mode) { lastMovie = path; }
	}

	/// <summary>Kept in a file in persistentDataPath so that settings survive a restart.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int i = line.IndexOf('=');
				if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}
		static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
		public static string GetString(string key, string def) { string v; return values.TryGetValue(key, out v) ? v : def; }
		/// <summary>
		/// Each set rewrites the whole file at once, where Unity keeps changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetString(string key, string v) { values[key] = v; Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int def) { string v; return values.TryGetValue(key, out v) ? int.Parse(v) : def; }
		public static void SetInt(string key, int v) { SetString(key, v.ToString()); }
	}

	public static class Debug
	{
		public static bool quiet;
		/// <summary>
		/// Output goes to standard error, or nowhere while quiet is set, rather than to Unity's
		/// console.
		/// </summary>
		public static void Log(object message) { if (!quiet) Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { if (!quiet) Console.Error.WriteLine(message); }
		public static void LogError(object message) { if (!quiet) Console.Error.WriteLine("Error: " + message); }
	}
}
