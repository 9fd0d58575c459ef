// Stand-in for the Unity engine's physics, in plain form: rigidbodies move by their velocity, colliders
// are world-space boxes, overlapping pairs get OnCollision*/OnTrigger* messages, rays test the boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity physics with axis-aligned world boxes. Step first moves each awake,
	/// non-kinematic rigidbody by gravity, drag and velocity. It then tests each pair of enabled
	/// colliders where at least one has a rigidbody and the two are not on the same body. It sends
	/// Enter or Stay for each overlapping pair, and Exit for pairs that overlapped in the previous
	/// step but not now. Last, it pushes solid overlaps apart. Raycasts and OverlapSphere test the
	/// same boxes.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7, sleepVelocity, sleepAngularVelocity;
		public bool isKinematic, useGravity = true, freezeRotation, detectCollisions = true;
		/// <summary>
		/// Step never reads constraints, maxAngularVelocity, the sleep thresholds, interpolation or
		/// collisionDetectionMode, so unlike Unity they freeze and limit nothing.
		/// </summary>
		public RigidbodyConstraints constraints;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyInterpolation interpolation;
		internal bool sleeping;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		Vector3 Change(Vector3 f, ForceMode m)
		{
			switch (m)
			{
				case ForceMode.Force: return f * Time.fixedDeltaTime / mass;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode m) { if (!isKinematic) { velocity += Change(f, m); sleeping = false; } }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
		public void AddRelativeForce(Vector3 f, ForceMode m) { AddForce(transform.TransformDirection(f), m); }
		public void AddForceAtPosition(Vector3 f, Vector3 p) { AddForceAtPosition(f, p, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode m)
		{
			AddForce(f, m);
			AddTorque(Vector3.Cross(p - transform.TransformPoint(centerOfMass), f), m);
		}
		public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
		public void AddTorque(Vector3 t, ForceMode m) { if (!isKinematic) angularVelocity += Change(t, m); }
		public void AddRelativeTorque(Vector3 t) { AddTorque(transform.TransformDirection(t)); }
		public void AddRelativeTorque(Vector3 t, ForceMode m) { AddTorque(transform.TransformDirection(t), m); }
		public void AddExplosionForce(float force, Vector3 at, float radius) { AddExplosionForce(force, at, radius, 0, ForceMode.Force); }
		public void AddExplosionForce(float force, Vector3 at, float radius, float up) { AddExplosionForce(force, at, radius, up, ForceMode.Force); }
		public void AddExplosionForce(float force, Vector3 at, float radius, float up, ForceMode m)
		{
			Vector3 d = transform.position - (at - Vector3.up * up);
			float dist = d.magnitude;
			if (radius > 0 && dist > radius) return;
			AddForce(d.normalized * force * (radius > 0 ? 1 - dist / radius : 1), m);
		}
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		/// <summary>
		/// Bodies sleep only through this call here, while Unity also puts slow bodies to sleep by
		/// itself.
		/// </summary>
		public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
	}

	public class Collider : Component
	{
		internal bool selfEnabled = true;
		public bool enabled { get { return selfEnabled; } set { selfEnabled = value; } }
		public bool isTrigger;
		public PhysicMaterial material, sharedMaterial;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		/// <summary>
		/// Every collider type collides and is raycast as the world box around its local box,
		/// spheres, capsules, meshes and wheels included; here a mesh or wheel is always a unit
		/// box, where Unity uses the real shape.
		/// </summary>
		internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }
		public Bounds bounds
		{
			get
			{
				Bounds l = LocalBox, w = new Bounds(transform.TransformPoint(l.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					w.Encapsulate(transform.TransformPoint(l.center + Vector3.Scale(l.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return w;
			}
		}
		public Vector3 ClosestPointOnBounds(Vector3 p) { Bounds b = bounds; return Vector3.Max(b.min, Vector3.Min(b.max, p)); }
		public bool Raycast(Ray ray, out RaycastHit hit, float max) { return Physics.Hit(this, ray, max, out hit); }
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2; } }
		internal override Bounds LocalBox { get { return new Bounds(center, size); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Bounds LocalBox { get { return new Bounds(center, Vector3.one * radius * 2); } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		public int direction = 1;
		internal override Bounds LocalBox
		{
			get { Vector3 s = Vector3.one * radius * 2; s[direction] = Math.Max(height, radius * 2); return new Bounds(center, s); }
		}
	}
	public class MeshCollider : Collider { public bool convex; }
	public class WheelCollider : Collider { public float radius = 0.5f, motorTorque, brakeTorque, steerAngle; }
	public class PhysicMaterial : Object { }

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		/// <summary>
		/// Here this gives the relative velocity, while Unity gives the total impulse applied at
		/// the contact.
		/// </summary>
		public Vector3 impulse { get { return relativeVelocity; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>
		/// This stub returns 0 for any name, where Unity returns the named layer's index, or -1 for
		/// an unknown name.
		/// </summary>
		public static int NameToLayer(string n) { return 0; }
	}

	public struct JointSpring { public float spring, damper, targetPosition; }
	public struct JointMotor { public float targetVelocity, force; public bool freeSpin; }
	public struct JointLimits { public float min, max; }
	/// <summary>
	/// Joints only hold their settings: Step never reads them, so unlike Unity they tie no bodies
	/// together and never break.
	/// </summary>
	public class Joint : Component { public Rigidbody connectedBody; public Vector3 anchor, axis; public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity; }
	public class HingeJoint : Joint
	{
		public JointSpring spring;
		public JointMotor motor;
		public JointLimits limits;
		public bool useSpring, useMotor, useLimits;
		public float angle, velocity;
	}
	public class FixedJoint : Joint { }

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
		public static void IgnoreLayerCollision(int a, int b, bool ignore)
		{
			if (ignore) { ignoredLayers.Add((a, b)); ignoredLayers.Add((b, a)); } else { ignoredLayers.Remove((a, b)); ignoredLayers.Remove((b, a)); }
		}

		static List<Collider> Colliders()
		{
			return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.selfEnabled && !c.destroyed).ToList();
		}

		internal static void Reset() { touching.Clear(); }

		internal static void Step(float dt)
		{
			foreach (GameObject g in Engine.Live().Where(g => g.activeInHierarchy))
				foreach (Rigidbody r in g.components.OfType<Rigidbody>())
				{
					if (r.isKinematic || r.sleeping) continue;
					if (r.useGravity) r.velocity += gravity * dt;
					r.velocity *= Math.Max(0, 1 - r.drag * dt);
					r.angularVelocity *= Math.Max(0, 1 - r.angularDrag * dt);
					r.transform.position += r.velocity * dt;
					if (!r.freezeRotation && r.angularVelocity.sqrMagnitude > 1e-8f)
						r.transform.rotation = Quaternion.AngleAxis(r.angularVelocity.magnitude * dt * Mathf.Rad2Deg, r.angularVelocity) * r.transform.rotation;
				}
			List<Collider> all = Colliders();
			Bounds[] boxes = all.Select(c => c.bounds).ToArray();
			Rigidbody[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					if (bodies[i] == null && bodies[j] == null) continue;
					if (bodies[i] != null && bodies[i] == bodies[j]) continue;
					if (ignoredLayers.Contains((all[i].gameObject.layer, all[j].gameObject.layer))) continue;
					if (boxes[i].Intersects(boxes[j])) now.Add((all[i], all[j]));
				}
			foreach (var p in now) Contact(p.Item1, p.Item2, touching.Contains(p) ? "Stay" : "Enter");
			foreach (var p in touching.ToList()) if (!now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed) Contact(p.Item1, p.Item2, "Exit");
			touching = now;
			foreach (var p in now) if (!p.Item1.isTrigger && !p.Item2.isTrigger) Separate(p.Item1, p.Item2);
		}

		static bool Dynamic(Rigidbody r) { return r != null && !r.isKinematic; }

		// Pushes overlapping boxes apart along the axis of least overlap; the bodies lose their
		// approach speed on that axis, shared by mass when both move.
		static void Separate(Collider a, Collider b)
		{
			if (a.destroyed || b.destroyed) return;
			Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
			bool da = Dynamic(ra), db = Dynamic(rb);
			if (!da && !db) return;
			Bounds x = a.bounds, y = b.bounds;
			Vector3 overlap = Vector3.Min(x.max, y.max) - Vector3.Max(x.min, y.min);
			int k = overlap.x < overlap.y ? (overlap.x < overlap.z ? 0 : 2) : (overlap.y < overlap.z ? 1 : 2);
			float sign = x.center[k] < y.center[k] ? -1 : 1, share = da && db ? 0.5f : 1;
			Vector3 push = Vector3.zero;
			push[k] = overlap[k] * sign * share;
			float va = da ? ra.velocity[k] : 0, vb = db ? rb.velocity[k] : 0;
			if ((va - vb) * sign >= 0) { Move(ra, da, push); Move(rb, db, -push); return; }
			float common = da && db ? (va * ra.mass + vb * rb.mass) / (ra.mass + rb.mass) : 0;
			if (da) { Vector3 v = ra.velocity; v[k] = common; ra.velocity = v; }
			if (db) { Vector3 v = rb.velocity; v[k] = common; rb.velocity = v; }
			Move(ra, da, push); Move(rb, db, -push);
		}

		static void Move(Rigidbody r, bool dynamic, Vector3 d) { if (dynamic) r.transform.position += d; }

		static void Contact(Collider a, Collider b, string phase)
		{
			if (a.destroyed || b.destroyed) return;
			if (a.isTrigger || b.isTrigger)
			{
				Tell(a, "OnTrigger" + phase, b);
				if (!b.destroyed && !a.destroyed) Tell(b, "OnTrigger" + phase, a);
				return;
			}
			Tell(a, "OnCollision" + phase, Make(a, b));
			if (!b.destroyed && !a.destroyed) Tell(b, "OnCollision" + phase, Make(b, a));
		}

		static Collision Make(Collider self, Collider other)
		{
			Bounds x = self.bounds, y = other.bounds;
			Vector3 point = (Vector3.Max(x.min, y.min) + Vector3.Min(x.max, y.max)) * 0.5f;
			Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			Vector3 v = (rs == null ? Vector3.zero : rs.velocity) - (ro == null ? Vector3.zero : ro.velocity);
			return new Collision
			{
				collider = other, rigidbody = ro, relativeVelocity = v,
				contacts = new[] { new ContactPoint { point = point, normal = (x.center - y.center).normalized, thisCollider = self, otherCollider = other } }
			};
		}

		// Sends to the collider's object and, when the rigidbody sits on a parent, to that object too.
		static void Tell(Collider c, string message, object arg)
		{
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject && !c.destroyed) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// The reported normal is the reversed ray direction, not the surface normal Unity gives.
		/// Because tmin starts at 0, a ray that starts inside a box hits it at distance 0, while
		/// Unity skips colliders that the ray starts in.
		/// </summary>
		internal static bool Hit(Collider c, Ray ray, float max, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds b = c.bounds;
			float tmin = 0, tmax = max;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			hit = new RaycastHit { collider = c, distance = tmin, point = ray.GetPoint(tmin), normal = -ray.direction };
			return true;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float max, int mask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
			{
				RaycastHit h;
				if ((mask & (1 << c.gameObject.layer)) != 0 && Hit(c, ray, max, out h)) hits.Add(h);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float max, int mask)
		{
			RaycastHit[] all = RaycastAll(ray, max, mask);
			hit = all.FirstOrDefault();
			return all.Length > 0;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit, float max) { return Raycast(ray, out hit, max, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float max) { RaycastHit h; return Raycast(ray, out h, max, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float max, int mask) { RaycastHit h; return Raycast(ray, out h, max, mask); }
		public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float max) { return Raycast(new Ray(origin, dir), out hit, max, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float max, int mask) { return Raycast(new Ray(origin, dir), out hit, max, mask); }
		public static bool Raycast(Vector3 origin, Vector3 dir, float max) { RaycastHit h; return Raycast(new Ray(origin, dir), out h, max, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 dir, float max, int mask) { RaycastHit h; return Raycast(new Ray(origin, dir), out h, max, mask); }
		public static Collider[] OverlapSphere(Vector3 p, float r) { return OverlapSphere(p, r, DefaultRaycastLayers); }
		public static Collider[] OverlapSphere(Vector3 p, float r, int mask)
		{
			return Colliders().Where(c => (mask & (1 << c.gameObject.layer)) != 0 && (c.ClosestPointOnBounds(p) - p).sqrMagnitude <= r * r).ToArray();
		}
	}
}
