// Replacement for the iTween animation plug-in: Hash, Init, ShakePosition and MoveTo as the game
// calls them. Each animation is an iTween component added to the animated object and advanced
// in its Update; when it ends the component removes itself and sends "oncomplete" to the object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo }

	bool live, shake, local, realTime, done;
	float time, elapsed, lastReal;
	Vector3 amount, from, to, offset;
	EaseType ease;
	string onComplete;

	/// <summary>Keys and values in turn; keys are matched without regard to case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
		return h;
	}

	/// <summary>Nothing needs warming up here.</summary>
	public static void Init(GameObject target) { }

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		ShakePosition(target, Hash("amount", amount, "time", time));
	}

	/// <summary>Shakes the object around where it stands by up to x, y, z (or amount), fading
	/// out over time, then puts it back. A new shake ends one still running on the object.</summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>()) if (old.shake && !old.done) old.Finish(false);
		iTween t = Add(target, args);
		t.shake = true;
		Vector3 a = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
		t.amount = new Vector3(Get(args, "x", a.x), Get(args, "y", a.y), Get(args, "z", a.z));
	}

	/// <summary>Moves the object to the x, y, z given (the others stay) over time.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween t = Add(target, args);
		t.from = t.Pos();
		t.to = new Vector3(Get(args, "x", t.from.x), Get(args, "y", t.from.y), Get(args, "z", t.from.z));
		if (args.Contains("easetype")) t.ease = (EaseType)args["easetype"];
	}

	static iTween Add(GameObject target, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.live = true;
		t.time = Get(args, "time", 1);
		t.local = args.Contains("islocal") && (bool)args["islocal"];
		t.realTime = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		t.onComplete = args["oncomplete"] as string;
		t.ease = EaseType.easeOutExpo;
		t.lastReal = Time.realtimeSinceStartup;
		return t;
	}

	static float Get(Hashtable args, string key, float def)
	{
		return args.Contains(key) ? System.Convert.ToSingle(args[key]) : def;
	}

	Vector3 Pos() { return local ? transform.localPosition : transform.position; }

	void SetPos(Vector3 p)
	{
		if (local) transform.localPosition = p; else transform.position = p;
	}

	void Update()
	{
		if (done) return;
		// A copy made by Instantiate has none of the settings: it just goes away.
		if (!live) { done = true; Destroy(this); return; }
		float now = Time.realtimeSinceStartup;
		elapsed += realTime ? Mathf.Max(0, now - lastReal) : Time.deltaTime;
		lastReal = now;
		float f = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		if (shake)
		{
			float k = 1 - f;
			Vector3 o = new Vector3(Random.Range(-1f, 1f) * amount.x * k, Random.Range(-1f, 1f) * amount.y * k, Random.Range(-1f, 1f) * amount.z * k);
			SetPos(Pos() - offset + o);
			offset = o;
		}
		else SetPos(f >= 1 ? to : from + (to - from) * (ease == EaseType.linear || f >= 1 ? f : 1 - Mathf.Pow(2, -10 * f)));
		if (f >= 1) Finish(true);
	}

	void Finish(bool complete)
	{
		done = true;
		if (shake) { SetPos(Pos() - offset); offset = Vector3.zero; }
		Destroy(this);
		if (complete && !string.IsNullOrEmpty(onComplete)) gameObject.SendMessage(onComplete);
	}
}
