// Replacement for the AudioToolkit plug-in's AudioController and AudioObject. There is no sound
// device: it keeps which ids were played, which play now and which music runs, as static state
// the host and tests can read. Each id has one AudioObject (with an AudioSource) kept across
// scene loads and reused by every play of that id.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The playing sound: its AudioSource is the inherited .audio.</summary>
public class AudioObject : MonoBehaviour
{
}

public static class AudioController
{
	/// <summary>Every id given to Play that played, in order.</summary>
	public static readonly List<string> Played = new List<string>();
	/// <summary>The music running now; null when stopped.</summary>
	public static string CurrentMusic { get; private set; }
	static readonly HashSet<string> playing = new HashSet<string>();
	static readonly Dictionary<string, AudioObject> objects = new Dictionary<string, AudioObject>();

	/// <summary>True from Play (or PlayMusic) until Stop of that id (or StopMusic).</summary>
	public static bool IsPlaying(string audioID)
	{
		return audioID != null && (playing.Contains(audioID) || audioID == CurrentMusic);
	}

	/// <summary>Forgets all state and destroys the audio objects made.</summary>
	public static void ResetState()
	{
		Played.Clear();
		CurrentMusic = null;
		playing.Clear();
		foreach (AudioObject o in objects.Values) if (o) Object.Destroy(o.gameObject);
		objects.Clear();
	}

	public static AudioObject Play(string audioID) { return Play(audioID, 1, 0, 0); }

	/// <summary>Null (nothing plays) for an empty or null id.</summary>
	public static AudioObject Play(string audioID, float volume, float delay = 0, float startTime = 0)
	{
		AudioObject o = Sound(audioID, volume, startTime);
		if (o == null) return null;
		Played.Add(audioID);
		playing.Add(audioID);
		return o;
	}

	public static void Stop(string audioID) { Stop(audioID, 0); }

	/// <summary>Stops it at once; there is nothing to fade.</summary>
	public static void Stop(string audioID, float fadeOut)
	{
		if (audioID == null) return;
		playing.Remove(audioID);
		if (audioID == CurrentMusic) CurrentMusic = null;
		AudioObject o;
		if (objects.TryGetValue(audioID, out o) && o) o.audio.Stop();
	}

	/// <summary>Replaces the music running; null (nothing plays) for an empty or null id.</summary>
	public static AudioObject PlayMusic(string audioID, float volume = 1)
	{
		if (string.IsNullOrEmpty(audioID)) return null;
		StopMusic();
		AudioObject o = Sound(audioID, volume, 0);
		o.audio.loop = true;
		CurrentMusic = audioID;
		return o;
	}

	public static void StopMusic()
	{
		if (CurrentMusic != null) Stop(CurrentMusic);
	}

	static AudioObject Sound(string audioID, float volume, float startTime)
	{
		if (string.IsNullOrEmpty(audioID)) return null;
		AudioObject o;
		if (!objects.TryGetValue(audioID, out o) || !o)
		{
			GameObject go = new GameObject("AudioObject " + audioID);
			Object.DontDestroyOnLoad(go);
			go.AddComponent<AudioSource>();
			o = go.AddComponent<AudioObject>();
			objects[audioID] = o;
		}
		AudioSource s = o.audio;
		s.volume = volume;
		s.pitch = 1;
		s.time = startTime;
		s.Play();
		return o;
	}
}
