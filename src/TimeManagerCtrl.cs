using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Delayed messages and slow motion on real time (Time.realtimeSinceStartup), so both keep running
/// while the game is paused at timeScale 0. A pause always wins: slow motion never starts, changes
/// or undoes a timeScale of 0.
/// </summary>
public class TimeManagerCtrl : MonoBehaviour {

	class DelayFunction {
		public string methodName;
		public GameObject target;
		public float fireTime;
	}

	List<DelayFunction> delayList = new List<DelayFunction> ();

	bool inSlowMotion;
	float slowEndTime;
	float recoverSpeed;
	float lastRealTime;

	/// <summary>
	/// Creates the manager on a new GameObject; Main parents it under itself so it survives loads.
	/// </summary>
	public static TimeManagerCtrl Init () {
		GameObject go = new GameObject ("TimeManager");
		return go.AddComponent<TimeManagerCtrl> ();
	}

	void Awake () {
		lastRealTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Sends methodName to target after delay real seconds, unless the target is destroyed by then.
	/// </summary>
	public void AddDelayFunction (string methodName, GameObject target, float delay) {
		DelayFunction f = new DelayFunction ();
		f.methodName = methodName;
		f.target = target;
		f.fireTime = Time.realtimeSinceStartup + delay;
		delayList.Add (f);
	}

	/// <summary>
	/// Holds timeScale at slowScale for duration real seconds, then raises it back to 1 by
	/// recoverSpeed per real second. Example: (0.2, 0.7, 5) recovers in 0.16 s after the hold.
	/// </summary>
	public void SlowMotion (float slowScale, float duration, float recoverSpeed) {
		if (Time.timeScale == 0)
			return;
		Time.timeScale = slowScale;
		slowEndTime = Time.realtimeSinceStartup + duration;
		this.recoverSpeed = recoverSpeed;
		inSlowMotion = true;
	}

	void Update () {
		float now = Time.realtimeSinceStartup;
		float delta = now - lastRealTime;
		lastRealTime = now;

		// Removed before sending, so a receiver may add new delays or load a level safely.
		for (int i = 0; i < delayList.Count; i++) {
			if (now >= delayList [i].fireTime) {
				DelayFunction f = delayList [i];
				delayList.RemoveAt (i);
				i--;
				if (f.target)
					f.target.SendMessage (f.methodName);
			}
		}

		if (inSlowMotion) {
			// A menu paused the game meanwhile: the slow motion is dropped and the pause kept.
			if (Time.timeScale == 0) {
				inSlowMotion = false;
			} else if (now >= slowEndTime) {
				Time.timeScale = Mathf.Min (1f, Time.timeScale + recoverSpeed * delta);
				if (Time.timeScale >= 1f)
					inSlowMotion = false;
			}
		}
	}
}
