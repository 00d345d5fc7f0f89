using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ferr 2d animation just stores an animation timeline as a list of frames.
/// </summary>
[System.Serializable]
public class Ferr2D_Animation {
	// name of animation
	public string name;
	
	// name of animation to go to next
	public string next;
	
	// total time of animation
	public float maxTime;
	
	// list of frames
	public List<Ferr2D_Frame> frames;
	
	/// <summary>
	/// our loop mode for this animation (default behavior).
	/// </summary>
	public Ferr2D_LoopMode loop;

	/**
	 * ferr 2d animation constructor
	 */
	public Ferr2D_Animation(string aName) {
		name = aName;
		next = string.Empty;
		frames = new List<Ferr2D_Frame>();
	}
	
	/**
	 * get the index of the frame from the timeline, based on time
	 */
	public int GetFrame(float aTime) {
		if (loop == Ferr2D_LoopMode.Loop) { 
			// Looping wraps the time into the timeline first.
			aTime %= maxTime;
		}

		float tm = 0.0f;
		for (int i=0; i<frames.Count; i++) {
			tm += frames[i].duration;
			if (aTime < tm) {
				return frames[i].index;
			}
		}
		
		// Time at or past the end gives the last frame; needs at least one frame. With durations
		// 0.1 and 0.2, time 0.25 gives the second.
		return frames[frames.Count-1].index;
	}
	
	/**
	 * updates the time, and returns if we've reached the end 
	 * of the animation.
	 */
	public bool UpdateTime(ref float aTime) {
		// Loop takes off one maxTime and Once clamps it; both report the end.
		if (aTime > maxTime) {
			if (loop == Ferr2D_LoopMode.Loop) {
				aTime = aTime - maxTime;
			} if (loop == Ferr2D_LoopMode.Once) {
				aTime = maxTime;
			}
			
			return true;
		}
		return false;
	}
	
	/**
	 * recalculates the total length of the animation
	 */
	public void CalcMax() {
		// Call again after editing frames, since GetFrame and UpdateTime read maxTime.
		maxTime = 0.0f;
		for (int i=0; i<frames.Count; i++) {
			maxTime += frames[i].duration;
		}
	}
}
