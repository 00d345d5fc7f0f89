// Replacement for the HOTween tweening plug-in: tweens named fields and properties of any object
// through reflection, advanced every frame by one hidden updater GameObject. Only the API the
// game scripts use: To, Kill, EnableOverwriteManager, TweenParms, Sequence and PlugVector3X.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Object = UnityEngine.Object;

namespace Holoville.HOTween
{
	// EaseOutQuad is the default ease of a tween.
	public enum EaseType { Linear, EaseOutQuad, EaseInExpo, EaseOutExpo, EaseInBack, EaseOutBack }
	// YoyoInverse eases the way back like the way out.
	public enum LoopType { Restart, YoyoInverse }
	// Update follows Time.timeScale; TimeScaleIndependentUpdate runs on real time, also while paused.
	public enum UpdateType { Update, TimeScaleIndependentUpdate }

	public static class HOTween
	{
		static HOTweenUpdater updater;
		static float lastRealTime;
		static bool overwrite;
		static int lastId;
		// What plays on its own (tweens outside sequences, and sequences), in the order it was made.
		static readonly List<ABSTween> playing = new List<ABSTween>();
		// Every tweener not yet over, inside sequences too: Kill and the overwrite manager look here.
		internal static readonly List<Tweener> tweeners = new List<Tweener>();

		/// <summary>With it on, a tween that starts takes its properties over from older tweens of
		/// the same target; an older tween left with none is killed.</summary>
		public static void EnableOverwriteManager(bool enable) { overwrite = enable; }

		/// <summary>Tweens the target's named properties to the values given; the tween starts playing
		/// at once and reads its start values when its delay is over.</summary>
		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener t = new Tweener(target, duration, parms, ++lastId);
			tweeners.Add(t);
			Play(t);
			return t;
		}

		/// <summary>Stops every tween of this target where it is, without completing it.</summary>
		public static int Kill(object target)
		{
			int n = 0;
			foreach (Tweener t in tweeners.ToArray())
				if (ReferenceEquals(t.target, target)) { Drop(t); n++; }
			return n;
		}

		internal static void Drop(Tweener t)
		{
			t.killed = true;
			tweeners.Remove(t);
			playing.Remove(t);
		}

		internal static void Play(ABSTween t)
		{
			if (!updater)
			{
				// A new updater means the engine was reset: tweens of the old world are forgotten.
				playing.Clear();
				tweeners.RemoveAll(x => x != t);
				GameObject go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				updater = go.AddComponent<HOTweenUpdater>();
				lastRealTime = Time.realtimeSinceStartup;
			}
			playing.Add(t);
		}

		internal static void Detach(ABSTween t) { playing.Remove(t); }

		internal static void Overwrite(Tweener t)
		{
			if (!overwrite) return;
			foreach (Tweener o in tweeners.ToArray())
				if (o.id < t.id && ReferenceEquals(o.target, t.target) && o.GiveUp(t)) Drop(o);
		}

		/// <summary>One frame of every tween, called by the updater's Update.</summary>
		internal static void Tick()
		{
			float now = Time.realtimeSinceStartup;
			float real = Mathf.Max(0, now - lastRealTime);
			lastRealTime = now;
			foreach (ABSTween t in playing.ToArray())
			{
				if (t.killed) continue;
				bool over;
				try { over = t.Step(t.updateType == UpdateType.TimeScaleIndependentUpdate ? real : Time.deltaTime); }
				catch (Exception e)
				{
					// The tween that threw is dropped; the error goes on to the engine, as a script's would.
					t.Abandon();
					playing.Remove(t);
					if (e is TargetInvocationException && e.InnerException != null) ExceptionDispatchInfo.Capture(e.InnerException).Throw();
					throw;
				}
				if (over) playing.Remove(t);
			}
		}
	}

	public class TweenParms
	{
		internal readonly List<PropTween> props = new List<PropTween>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal UpdateType updateType;
		internal TweenDelegate.TweenCallback onStart, onPlay, onComplete;

		public TweenParms Prop(string propName, object endVal) { return Prop(propName, endVal, false); }
		/// <summary>endVal is where the property goes, or how far it goes when isRelative; a Vector3
		/// for a Quaternion property gives Euler angles; a PlugVector3X moves x alone.</summary>
		public TweenParms Prop(string propName, object endVal, bool isRelative)
		{
			props.Add(new PropTween(propName, endVal, isRelative));
			return this;
		}
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
		/// <summary>-1 loops for ever.</summary>
		public TweenParms Loops(int count, LoopType type) { loops = count == 0 ? 1 : count; loopType = type; return this; }
		public TweenParms UpdateType(UpdateType type) { updateType = type; return this; }
		/// <summary>Once, when the delay is over.</summary>
		public TweenParms OnStart(TweenDelegate.TweenCallback function) { onStart = function; return this; }
		/// <summary>When the tween begins to play, after its delay.</summary>
		public TweenParms OnPlay(TweenDelegate.TweenCallback function) { onPlay = function; return this; }
		/// <summary>After the last loop; never for a killed tween.</summary>
		public TweenParms OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return this; }
	}

	public class SequenceParms
	{
		internal UpdateType updateType;
		public SequenceParms UpdateType(UpdateType type) { updateType = type; return this; }
	}

	public class Tweener : ABSTween
	{
		internal readonly object target;
		internal readonly int id;
		readonly float duration;
		readonly TweenParms p;
		readonly List<PropTween> props = new List<PropTween>();
		float elapsed;
		bool started;
		// Time left over from the frame that ended the tween, for the next one in a sequence.
		internal float overflow;

		internal Tweener(object target, float duration, TweenParms parms, int id)
		{
			this.target = target;
			this.duration = duration;
			this.id = id;
			p = parms;
			updateType = parms.updateType;
			foreach (PropTween pt in parms.props) props.Add(new PropTween(pt.name, pt.val, pt.relative));
		}

		// Gives the properties that t tweens up to it; true when none are left.
		internal bool GiveUp(Tweener t)
		{
			props.RemoveAll(a => t.props.Exists(b => b.name == a.name));
			return props.Count == 0;
		}

		internal override void Abandon() { HOTween.Drop(this); }

		internal override bool Step(float dt)
		{
			overflow = 0;
			if (target == null || target is Object o && !o) { Abandon(); return true; }
			elapsed += dt;
			if (elapsed < p.delay) return false;
			if (!started)
			{
				started = true;
				HOTween.Overwrite(this);
				props.RemoveAll(pt => !pt.Start(target));
				if (p.onStart != null) p.onStart();
				if (p.onPlay != null) p.onPlay();
				if (killed) return true;
			}
			float t = elapsed - p.delay, total = duration * p.loops;
			bool end = duration <= 0 || p.loops > 0 && t >= total;
			float pos;
			if (end)
			{
				overflow = duration <= 0 ? t : t - total;
				pos = Position(p.loops > 0 ? p.loops - 1 : 0, 1);
			}
			else
			{
				int n = (int)(t / duration);
				pos = Position(n, t / duration - n);
			}
			foreach (PropTween pt in props) pt.Apply(target, pos);
			if (!end) return false;
			HOTween.tweeners.Remove(this);
			if (p.onComplete != null) p.onComplete();
			return true;
		}

		// Eased position (0 = start, 1 = end value) at fraction f of loop number n.
		float Position(int n, float f)
		{
			if (n % 2 == 0 || p.loopType == LoopType.Restart) return Ease(f);
			return 1 - Ease(f);
		}

		float Ease(float t)
		{
			const float s = 1.70158f;
			switch (p.ease)
			{
				case EaseType.Linear: return t;
				case EaseType.EaseInExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
				case EaseType.EaseOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
				case EaseType.EaseInBack: return t * t * ((s + 1) * t - s);
				case EaseType.EaseOutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
				default: return t * (2 - t);
			}
		}
	}

	/// <summary>Plays the appended tweens one after another once Play is called, all on the
	/// sequence's own update type.</summary>
	public class Sequence : ABSTween
	{
		readonly List<Tweener> items = new List<Tweener>();
		int index;
		bool played;

		public Sequence(SequenceParms parms) { updateType = parms.updateType; }

		public void Append(Tweener tween)
		{
			HOTween.Detach(tween);
			items.Add(tween);
		}

		public void Play()
		{
			if (played) return;
			played = true;
			HOTween.Play(this);
		}

		internal override void Abandon()
		{
			killed = true;
			foreach (Tweener t in items) HOTween.Drop(t);
		}

		internal override bool Step(float dt)
		{
			for (; index < items.Count; index++)
			{
				Tweener t = items[index];
				if (t.killed) continue;
				if (!t.Step(dt)) return false;
				dt = t.overflow;
			}
			return true;
		}
	}

	// One tweened field or property of a target.
	class PropTween
	{
		internal readonly string name;
		internal readonly object val;
		internal readonly bool relative;
		PropertyInfo prop;
		FieldInfo field;
		object from, to;
		bool euler, xOnly;

		internal PropTween(string name, object val, bool relative) { this.name = name; this.val = val; this.relative = relative; }

		// Finds the member and reads the start value; false (with a warning) when it can't be tweened.
		internal bool Start(object target)
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			for (Type ty = target.GetType(); ty != null && prop == null && field == null; ty = ty.BaseType)
			{
				prop = ty.GetProperty(name, flags);
				if (prop != null && (!prop.CanRead || !prop.CanWrite)) prop = null;
				if (prop == null) field = ty.GetField(name, flags);
			}
			if (prop == null && field == null) return Warn(target, "has no writable property or field");
			Type type = prop != null ? prop.PropertyType : field.FieldType;
			from = Get(target);
			object v = val;
			if (v is PlugVector3X && type == typeof(Vector3))
			{
				xOnly = true;
				from = ((Vector3)from).x;
				to = ((PlugVector3X)v).endX + (relative ? (float)from : 0);
				return true;
			}
			if (v is Vector3 && type == typeof(Quaternion))
			{
				euler = true;
				Vector3 e = (Vector3)v;
				from = relative ? ((Quaternion)from).eulerAngles : NearEuler((Quaternion)from, e);
				to = relative ? (Vector3)from + e : e;
				return true;
			}
			if (type == typeof(string) && from == null) from = "";
			try
			{
				if (type == typeof(float)) v = Convert.ToSingle(v);
				else if (type == typeof(int)) v = (int)Math.Round(Convert.ToDouble(v));
				else if (type == typeof(Vector2) && v is Vector3) v = (Vector2)(Vector3)v;
				else if (type == typeof(Vector3) && v is Vector2) v = (Vector3)(Vector2)v;
				else if (type == typeof(string)) v = v == null ? "" : v.ToString();
			}
			catch (Exception) { return Warn(target, "can't take the value " + val); }
			if (v == null || v.GetType() != type || Blend(from, v, 0) == null) return Warn(target, "can't be tweened to " + val);
			to = relative ? Add(from, v) : v;
			return true;
		}

		bool Warn(object target, string why)
		{
			Debug.LogWarning("HOTween: " + target.GetType().Name + "." + name + " " + why + "; it is skipped.");
			return false;
		}

		object Get(object target) { return prop != null ? prop.GetValue(target, null) : field.GetValue(target); }

		internal void Apply(object target, float p)
		{
			object v;
			if (xOnly) { Vector3 c = (Vector3)Get(target); c.x = (float)Blend(from, to, p); v = c; }
			else if (euler) v = Quaternion.Euler((Vector3)Blend(from, to, p));
			else v = Blend(from, to, p);
			if (prop != null) prop.SetValue(target, v, null); else field.SetValue(target, v);
		}

		// The value at eased position p (not clamped, so Back eases overshoot); null for types it can't blend.
		static object Blend(object a, object b, float p)
		{
			if (p == 1 && a != null && b != null && a.GetType() == b.GetType()) return b;
			if (a is float) return (float)a + ((float)b - (float)a) * p;
			if (a is int) return (int)Math.Round((int)a + ((int)b - (int)a) * (double)p);
			if (a is Vector2) return (Vector2)a + ((Vector2)b - (Vector2)a) * p;
			if (a is Vector3) return (Vector3)a + ((Vector3)b - (Vector3)a) * p;
			if (a is Color) return (Color)a + ((Color)b - (Color)a) * p;
			if (a is Quaternion) return Quaternion.Slerp((Quaternion)a, (Quaternion)b, p);
			if (a is string)
			{
				// Reveals the end string character by character over the start one.
				string s = (string)a, e = (string)b;
				int n = Mathf.Clamp((int)Math.Round(e.Length * (double)p), 0, e.Length);
				return e.Substring(0, n) + (n < s.Length ? s.Substring(n) : "");
			}
			return null;
		}

		static object Add(object a, object b)
		{
			if (a is float) return (float)a + (float)b;
			if (a is int) return (int)a + (int)b;
			if (a is Vector2) return (Vector2)a + (Vector2)b;
			if (a is Vector3) return (Vector3)a + (Vector3)b;
			if (a is Color) return (Color)a + (Color)b;
			if (a is Quaternion) return (Quaternion)a * (Quaternion)b;
			return (string)a + (string)b;
		}

		// The Euler angles of q closest to the target angles, so an absolute tween turns the short way.
		static Vector3 NearEuler(Quaternion q, Vector3 target)
		{
			Vector3 a = q.eulerAngles, b = new Vector3(180 - a.x, a.y + 180, a.z + 180);
			for (int i = 0; i < 3; i++)
			{
				a[i] = target[i] + Mathf.Repeat(a[i] - target[i] + 180, 360) - 180;
				b[i] = target[i] + Mathf.Repeat(b[i] - target[i] + 180, 360) - 180;
			}
			Vector3 da = a - target, db = b - target;
			return da.sqrMagnitude <= db.sqrMagnitude ? a : b;
		}
	}
}

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	/// <summary>What the updater advances: a tweener or a sequence.</summary>
	public abstract class ABSTween
	{
		internal UpdateType updateType;
		internal bool killed;
		// Advances by dt seconds; true when it is over.
		internal abstract bool Step(float dt);
		internal abstract void Abandon();
	}

	/// <summary>The hidden updater object's component (GameObject "HOTween", kept across scene
	/// loads and made again when gone): its Update advances every tween once a frame.</summary>
	public class HOTweenUpdater : MonoBehaviour
	{
		void Update() { HOTween.Tick(); }
	}
}

namespace Holoville.HOTween.Plugins.Core
{
	/// <summary>Base of the plug-ins that tween only part of a value.</summary>
	public abstract class ABSTweenPlugin { }
}

namespace Holoville.HOTween.Plugins
{
	/// <summary>Tweens the x of a Vector3 property alone.</summary>
	public class PlugVector3X : Holoville.HOTween.Plugins.Core.ABSTweenPlugin
	{
		internal readonly float endX;
		public PlugVector3X(float endVal) { endX = endVal; }
	}
}
