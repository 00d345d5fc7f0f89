using UnityEngine;

/// <summary>
/// ferr 2d frame, stores an index, and duration on the animation timeline.
/// </summary>
[System.Serializable]
public class Ferr2D_Frame {

	/// <summary>
	/// ferr 2d index, corresponds to the texture data array index.
	/// </summary>
	public int index;
	
	/// <summary>
	/// ferr 2d frame timeline duration.
	/// </summary>
	public float duration;
}
