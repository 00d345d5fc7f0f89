/*
 * Adds explosion pushes to 2D rigidbodies: the body is pushed away from the blast point with
 * strength falling off by distance, and the second overload adds an extra upward push.
 */
using UnityEngine;

public static class Rigidbody2DExtension{

	public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius) {
		Vector3 dir = (body.transform.position - explosionPosition);
		// Force fades linearly with distance: at half the radius it is half strength, and beyond
		// the radius it is 0.
		float forceScale = Mathf.Max(0f, 1f - dir.magnitude / explosionRadius);
		// Normalising happens before the cast, so a z offset between body and blast still shortens
		// the x-y push.
		body.AddForce((Vector2)dir.normalized * explosionForce * forceScale);
	}

	public static void AddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier) {
		Vector3 dir = (body.transform.position - explosionPosition);
		float forceScale = Mathf.Max(0f, 1f - dir.magnitude / explosionRadius);
		Vector3 baseForce = dir.normalized * explosionForce * forceScale;
		body.AddForce((Vector2)baseForce);

		// The upward push ignores distance: force 10, radius 5 and modifier 1 give 10 × (1 − 1/5)
		// = 8 straight up.
		float upliftForceScale = 1f - upliftModifier / explosionRadius;
		Vector3 upliftForce = (Vector2.up * explosionForce * upliftForceScale);
		body.AddForce((Vector2)upliftForce);
	}
}
