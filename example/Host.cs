// The example host: plays Unity's part for the game's scripts. It sets up the engine stand-in with
// the game's prefabs and scenes, and turns a player's steps (taps, holds, drags, tilt, keys, GUI
// clicks, waiting) into input and frames. The tests drive the game through the same calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Example
{
	public static class Host
	{
		/// <summary>Resets the engine on the save folder, registers prefabs and scenes, loads the scene
		/// and runs its first frame.</summary>
		public static void Start(string scene = "gamestart", string saveFolder = "save")
		{
			Engine.Reset(saveFolder);
			// A new run of the program: the game's static loading flag starts clear.
			SceneChange.inLoading = false;
			AudioController.ResetState();
			Unibiller.ResetState();
			Prefabs.Register();
			Scenes.Register();
			Engine.LoadScene(scene);
			Engine.Step();
		}

		/// <summary>The active object with that name; "parent/name" looks only under such a parent.
		/// Among several, the first that a touch reaches wins.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			GameObject first = null;
			foreach (GameObject go in Engine.Objects())
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy || !Under(go.transform.parent, parts, parts.Length - 2)) continue;
				if (first == null) first = go;
				if (Reached(go)) return go;
			}
			return first;
		}

		static bool Under(Transform t, string[] parts, int i)
		{
			if (i < 0) return true;
			for (; t != null; t = t.parent) if (t.name == parts[i]) return Under(t.parent, parts, i - 1);
			return false;
		}

		static bool Reached(GameObject go)
		{
			return tk2dTouch.Reaches(go.GetComponent<tk2dButton>()) || tk2dTouch.Reaches(go.GetComponent<tk2dUIItem>());
		}

		static GameObject Need(string path)
		{
			GameObject go = Find(path);
			if (go == null) throw new ArgumentException("No active object named " + path);
			return go;
		}

		/// <summary>Runs a touch as the engine would deliver it: a script's exception is logged.</summary>
		static bool Touch(Func<GameObject, bool> touch, string path)
		{
			try { return touch(Need(path)); }
			catch (ArgumentException) { throw; }
			catch (Exception e) { Engine.errors.Add(e); Debug.LogError(e); return true; }
		}

		public static bool Tap(string path) { bool r = Touch(tk2dTouch.Tap, path); Engine.Step(); return r; }
		public static bool Hold(string path) { bool r = Touch(tk2dTouch.Press, path); Engine.Step(); return r; }
		public static bool Release(string path) { bool r = Touch(tk2dTouch.Release, path); Engine.Step(); return r; }

		/// <summary>Presses, moves the pointer dx over ten frames, then releases.</summary>
		public static void Drag(string path, float dx)
		{
			Input.mousePosition = Vector3.zero;
			Hold(path);
			for (int i = 1; i <= 10; i++)
			{
				Input.mousePosition = new Vector3(dx * i / 10, 0, 0);
				Engine.Step();
			}
			Release(path);
		}

		public static void Tilt(float x) { Input.acceleration = new Vector3(x, 0, 0); Engine.Step(); }
		public static void Key(string key) { Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), key)); Engine.Step(); }
		public static void Gui(string label) { Input.ClickGui(label); Engine.Step(); }
		public static void Wait(float seconds) { Engine.RunSeconds(seconds); }

		/// <summary>Runs one step line: tap NAME, hold NAME, release NAME, drag NAME DX, tilt X,
		/// key KEY, gui LABEL, wait SECONDS.</summary>
		public static void Do(string step)
		{
			string line = step.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return;
			int sp = line.IndexOf(' ');
			string verb = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			switch (verb)
			{
				case "tap": Tap(arg); break;
				case "hold": Hold(arg); break;
				case "release": Release(arg); break;
				case "drag":
					int last = arg.LastIndexOf(' ');
					Drag(arg.Substring(0, last), float.Parse(arg.Substring(last + 1), CultureInfo.InvariantCulture));
					break;
				case "tilt": Tilt(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "key": Key(arg); break;
				case "gui": Gui(arg); break;
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				default: throw new ArgumentException("Unknown step: " + line);
			}
		}

		/// <summary>The scene, Main's mode, money and level, and every active text.</summary>
		public static string Describe()
		{
			StringBuilder sb = new StringBuilder();
			Main main = Main._main;
			sb.Append("scene ").Append(Application.loadedLevelName);
			if (main) sb.Append(" | mode ").Append(main.mode).Append(" | money ").Append(main.money).Append(" | level ").Append(main.nowLevel + 1);
			sb.AppendLine();
			foreach (GameObject go in Engine.Objects())
			{
				if (!go.activeInHierarchy) continue;
				EasyFontTextMesh t = go.GetComponent<EasyFontTextMesh>();
				if (t != null && !string.IsNullOrEmpty(t.Text)) sb.Append("  ").Append(go.name).Append(": ").AppendLine(t.Text.Replace("\n", " / "));
			}
			return sb.ToString();
		}
	}
}
