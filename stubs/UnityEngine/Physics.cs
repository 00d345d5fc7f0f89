// Stand-in for Unity's physics, plain and with no engine: bodies move by their velocity, forces
// change velocities, drag slows them; no gravity and no contact response. Trigger overlaps are
// reported and 2D rays meet the colliders' boxes; contacts are sent by the host or a test. Joints
// and 3D parts only hold their data.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, mass = 1, drag, angularDrag = 0.05f, gravityScale = 1;
		public bool isKinematic, fixedAngle;
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (isKinematic) return;
			velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
		}
		/// <summary>
		/// Torque is divided by mass in this stub; Unity divides it by the body's rotational
		/// inertia, which depends on its shape.
		/// </summary>
		public void AddTorque(float torque) { if (!isKinematic) angularVelocity += torque / mass * Time.fixedDeltaTime * Mathf.Rad2Deg; }
		internal void Step(float dt)
		{
			if (isKinematic) return;
			// gravityScale is never read, so bodies do not fall in this stub; Unity pulls each
			// body down by gravity times gravityScale.
			velocity *= Mathf.Clamp01(1 - drag * dt);
			angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
			transform.position += (Vector3)(velocity * dt);
			if (!fixedAngle && angularVelocity != 0) transform.Rotate(0, 0, angularVelocity * dt, Space.World);
		}
	}

	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f, bounciness;
		public PhysicsMaterial2D() { name = "PhysicsMaterial2D"; }
		public PhysicsMaterial2D(string name) { this.name = name; }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;
		public Rigidbody2D attachedRigidbody { get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody2D b = t.GetComponent<Rigidbody2D>(); if (b != null) return b; } return null; } }
		/// <summary>World-space box around the shape, used for the overlap check.</summary>
		internal virtual Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0));
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public Vector2 center;
		internal override Bounds WorldBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)) * 2;
			return new Bounds(transform.TransformPoint(center), new Vector3(r, r, 0));
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 center;
		internal override Bounds WorldBounds() { return Around(transform, new[] { center - size / 2, center + size / 2, new Vector2(center.x - size.x / 2, center.y + size.y / 2), new Vector2(center.x + size.x / 2, center.y - size.y / 2) }); }
		internal static Bounds Around(Transform t, Vector2[] pts)
		{
			if (pts.Length == 0) return new Bounds(t.position, Vector3.zero);
			Vector3 min = t.TransformPoint(pts[0]), max = min;
			foreach (Vector2 p in pts)
			{
				Vector3 w = t.TransformPoint(p);
				min = new Vector3(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y), 0);
				max = new Vector3(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y), 0);
			}
			return new Bounds((min + max) / 2, max - min);
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };
		/// <summary>
		/// Setting pathCount only adds empty paths and never removes any; in Unity a smaller count
		/// drops the extra paths.
		/// </summary>
		public int pathCount { get { return paths.Count; } set { while (paths.Count < value) paths.Add(new Vector2[0]); } }
		public Vector2[] points { get { return paths[0]; } set { paths[0] = value; } }
		public void SetPath(int i, Vector2[] pts) { pathCount = i + 1; paths[i] = pts; }
		/// <summary>
		/// Only the first path counts toward the box; Unity's collider uses every path.
		/// </summary>
		internal override Bounds WorldBounds() { return BoxCollider2D.Around(transform, points); }
	}

	/// <summary>A contact as the physics engine would report it; made by the host or a test.</summary>
	public class Collision2D
	{
		public GameObject gameObject;
		public Collider2D collider;
		public Vector2 relativeVelocity;
		public Collision2D() { }
		public Collision2D(Collider2D other, Vector2 relativeVelocity) { collider = other; gameObject = other.gameObject; this.relativeVelocity = relativeVelocity; }
		public Rigidbody2D rigidbody { get { return gameObject.rigidbody2D; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct JointAngleLimits2D { public float min, max; }
	public struct JointTranslationLimits2D { public float min, max; }
	public struct JointMotor2D { public float motorSpeed, maxMotorTorque; }

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public bool collideConnected;
	}
	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor, connectedAnchor;
	}
	public class HingeJoint2D : AnchoredJoint2D
	{
		public bool useLimits, useMotor;
		public JointAngleLimits2D limits;
		public JointMotor2D motor;
	}
	public class SpringJoint2D : AnchoredJoint2D
	{
		public float distance, dampingRatio, frequency;
	}
	public class SliderJoint2D : AnchoredJoint2D
	{
		public bool useLimits, useMotor;
		public JointTranslationLimits2D limits;
		public JointMotor2D motor;
	}

	/// <summary>Trigger overlaps between enabled colliders of active objects, checked each physics step.</summary>
	public static class Physics2D
	{
		static HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
		internal static void Reset() { touching.Clear(); }
		internal static void Step(float dt)
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject go in Engine.Live())
			{
				if (!go.activeInHierarchy) continue;
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body != null) body.Step(dt);
				foreach (Collider2D c in go.GetComponents<Collider2D>()) if (c.enabled) colliders.Add(c);
			}
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			Bounds[] b = new Bounds[colliders.Count];
			bool[] bodied = new bool[colliders.Count];
			for (int i = 0; i < b.Length; i++) { b[i] = colliders[i].WorldBounds(); Rigidbody2D r = colliders[i].attachedRigidbody; bodied[i] = r != null && !r.isKinematic; }
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if (!colliders[i].isTrigger && !colliders[j].isTrigger) continue;
					if (colliders[i].gameObject == colliders[j].gameObject) continue;
					// As in Unity 4, a trigger needs a non-kinematic body on one side.
					if (!bodied[i] && !bodied[j]) continue;
					// Overlap compares axis-aligned boxes, so circles and polygons touch when
					// their boxes do; Unity tests the shapes themselves.
					if (Overlap(b[i], b[j])) now.Add(new KeyValuePair<Collider2D, Collider2D>(colliders[i], colliders[j]));
				}
			// Only enter and exit are sent; Unity also sends OnTriggerStay2D on each step while
			// the pair still overlaps.
			foreach (KeyValuePair<Collider2D, Collider2D> p in now) if (!touching.Contains(p)) Tell(p, "OnTriggerEnter2D");
			foreach (KeyValuePair<Collider2D, Collider2D> p in touching) if (!now.Contains(p) && p.Key && p.Value) Tell(p, "OnTriggerExit2D");
			touching = now;
		}
		/// <summary>The nearest enabled collider on the mask's layers whose box the ray crosses.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue, t;
			foreach (GameObject go in Engine.Live())
				if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
					foreach (Collider2D c in go.GetComponents<Collider2D>())
						if (c.enabled && Crosses(c.WorldBounds(), origin, direction.normalized * distance, out t) && t < nearest) { nearest = t; hit.collider = c; }
			return hit;
		}
		/// <summary>Whether the segment from o along d meets the box; t is where, from 0 to 1.</summary>
		static bool Crosses(Bounds b, Vector2 o, Vector2 d, out float t)
		{
			t = 0;
			float end = 1;
			for (int k = 0; k < 2; k++)
			{
				float p = k == 0 ? o.x : o.y, v = k == 0 ? d.x : d.y, min = b.min[k], max = b.max[k];
				if (v == 0) { if (p < min || p > max) return false; continue; }
				t = Mathf.Max(t, Mathf.Min((min - p) / v, (max - p) / v));
				end = Mathf.Min(end, Mathf.Max((min - p) / v, (max - p) / v));
			}
			return t <= end;
		}
		static bool Overlap(Bounds a, Bounds b)
		{
			return Mathf.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x && Mathf.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y;
		}
		static void Tell(KeyValuePair<Collider2D, Collider2D> p, string message)
		{
			SendContact(p.Key.gameObject, message, p.Value);
			if (p.Key && p.Value) SendContact(p.Value.gameObject, message, p.Key);
		}
		/// <summary>Sends a physics message (trigger or contact) to every enabled behaviour that has it.</summary>
		public static void SendContact(GameObject go, string message, object arg)
		{
			if (!go || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				// Disabled behaviours are skipped here; Unity sends trigger and collision messages
				// to disabled MonoBehaviours too.
				if (mb != null && !mb.destroyed && mb.awoken && mb.enabled) Engine.CallLifecycle(mb, message, arg);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool isKinematic;
	}
	public class Collider : Component
	{
		public bool isTrigger, enabled = true;
		public PhysicMaterial material, sharedMaterial;
	}
	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness;
	}
	/// <summary>A 3D contact as the physics engine would report it; made by the host or a test.</summary>
	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Vector3 relativeVelocity;
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Transform transform { get { return gameObject.transform; } }
	}
	public struct JointSpring { public float spring, damper, targetPosition; }
	public class HingeJoint : Component { }
	public class WheelCollider : Collider
	{
		public float radius = 0.5f, suspensionDistance = 0.3f, mass = 1;
		public JointSpring suspensionSpring;
		public Vector3 center;
		/// <summary>There is no ground to touch.</summary>
		public bool GetGroundHit(out WheelHit hit) { hit = new WheelHit(); return false; }
	}
	public struct WheelHit
	{
		public Vector3 point, normal;
		public Collider collider;
	}
	/// <summary>
	/// Only the collider is kept: Unity's hit also has point, normal, distance and fraction, and
	/// converts to bool; here a miss is told by a null collider.
	/// </summary>
	public struct RaycastHit2D
	{
		public Collider2D collider;
	}
}
