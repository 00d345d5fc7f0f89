using UnityEngine;

/// <summary>
/// Breakable box. Explode breaks it through the BreakCtrl on the same object: the box's mass is
/// shared among the pieces, which fly along the direction at the given force and are tracked in
/// GameRunCtrl.breakBoxlist.
/// </summary>
public class BoxControl : MonoBehaviour {

	bool hasBroken;

	/// <summary>
	/// Only the first call breaks the box, since it is destroyed at the end of the frame and a blast
	/// can reach it twice.
	/// </summary>
	public void Explode (Vector2 direction, float force) {
		if (hasBroken)
			return;
		BreakCtrl breakCtrl = GetComponent<BreakCtrl> ();
		if (breakCtrl == null)
			return;
		hasBroken = true;
		float mass = rigidbody2D != null ? rigidbody2D.mass : 1f;
		// Example: a box of mass 4 in 8 pieces gives 0.5 to each piece.
		mass /= Mathf.Max (1, breakCtrl.bodylist.Length);
		breakCtrl.ActiveAllBody (mass, direction.normalized * force, direction);
	}
}
