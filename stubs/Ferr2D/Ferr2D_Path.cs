// Replacement for the Ferr2D terrain plug-in's path: a list of points in the object's local space
// and ReCenter; plus the loop modes of Ferr2D animations.
using System.Collections.Generic;
using UnityEngine;

public enum Ferr2D_LoopMode { Loop, Once }

public class Ferr2D_Path : MonoBehaviour
{
	public List<Vector2> pathVerts = new List<Vector2>();

	/// <summary>Moves the object to the centre of its points' bounding box and shifts the points
	/// back by as much, so the shape stays where it was in the world.</summary>
	public void ReCenter()
	{
		if (pathVerts.Count == 0) return;
		Vector2 min = pathVerts[0], max = pathVerts[0];
		foreach (Vector2 v in pathVerts)
		{
			min = new Vector2(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y));
			max = new Vector2(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y));
		}
		Vector2 c = (min + max) / 2;
		transform.position = transform.TransformPoint(c);
		for (int i = 0; i < pathVerts.Count; i++) pathVerts[i] -= c;
	}
}
