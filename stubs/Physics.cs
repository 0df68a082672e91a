// Stand-in for Unity's physics, plain and small (no physics engine is rebuilt): a Rigidbody moves
// by its velocity; the WheelColliders under it push it along its forward axis (motor torque), slow
// it (brake torque), turn it in proportion to its speed (front steer angle) and hold it on the
// ground; its sideways speed decays and what is left is the wheels' sideways slip. Colliders have
// world-aligned bounds for Raycast and for the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct WheelFrictionCurve { public float stiffness; }

	public struct WheelHit
	{
		public Vector3 point, normal;
		public float sidewaysSlip, forwardSlip;
		public Collider collider;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform; } }
	}

	public class Collision
	{
		public Vector3 relativeVelocity;
		public Collider collider;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, centerOfMass;
		public float drag, mass = 1;
		public bool freezeRotation, useGravity = true;

		public void AddForce(Vector3 force) { velocity = velocity + force / mass * Time.deltaTime; }
		/// <summary>
		/// Returns the body's linear velocity at every point; Unity adds the part due to angular
		/// velocity, which this stub does not model.
		/// </summary>
		public Vector3 GetPointVelocity(Vector3 worldPoint) { return velocity; }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.rigidbody;
					if (r != null) return r;
				}
				return null;
			}
		}

		internal Vector3 min, max;

		/// <summary>World-aligned bounds of the collider; false for a wheel, which only touches the ground.</summary>
		internal virtual bool Bounds() { return false; }

		internal bool SetBounds(Vector3 center, Vector3 half)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z));
				min = Physics.Min(min, p);
				max = Physics.Max(max, p);
			}
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override bool Bounds() { return SetBounds(center, size / 2); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// A sphere is kept as the world-aligned box around it, so raycasts and contacts meet its
		/// corners, unlike Unity's round SphereCollider.
		/// </summary>
		internal override bool Bounds() { return SetBounds(center, new Vector3(radius, radius, radius)); }
	}

	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, suspensionDistance = 0.1f, motorTorque, brakeTorque, steerAngle;
		public WheelFrictionCurve sidewaysFriction;
		[NonSerialized] public float rpm;
		[NonSerialized] internal float slip;

		/// <summary>Casts down from the wheel's centre over suspensionDistance + radius.</summary>
		public bool GetGroundHit(out WheelHit hit)
		{
			hit = default(WheelHit);
			RaycastHit ray;
			if (!Physics.Raycast(transform.TransformPoint(center), -transform.up, out ray, suspensionDistance + radius)) return false;
			hit.point = ray.point;
			hit.normal = ray.normal;
			hit.collider = ray.collider;
			// forwardSlip is left at zero here; Unity's WheelHit reports the wheel's forward slip.
			hit.sidewaysSlip = slip;
			return true;
		}

		public bool isGrounded { get { WheelHit h; return GetGroundHit(out h); } }
	}

	public static class Physics
	{
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
		static Dictionary<Collider, Vector3[]> previous = new Dictionary<Collider, Vector3[]>();

		static Collider[] cache;
		static int cacheFrame = -1;

		internal static void Reset() { ignored.Clear(); touching.Clear(); previous.Clear(); cacheFrame = -1; }

		public static void IgnoreCollision(Collider a, Collider b)
		{
			ignored.Add(new KeyValuePair<Collider, Collider>(a, b));
			ignored.Add(new KeyValuePair<Collider, Collider>(b, a));
		}

		/// <summary>The live colliders with their bounds, measured once a frame and again after the bodies move.</summary>
		static Collider[] Colliders()
		{
			if (cacheFrame != Engine.frameCount)
			{
				cache = Engine.Live().SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed && c.Bounds()).ToArray();
				cacheFrame = Engine.frameCount;
			}
			return cache;
		}

		/// <summary>The nearest non-trigger collider the ray meets, not one that holds the ray's origin.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				// Triggers are always skipped, whereas Unity's raycasts by default also hit
				// trigger colliders.
				if (c.destroyed || c.isTrigger || Inside(origin, c.min, c.max)) continue;
				float near = 0, far = best;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = Get(origin, i), v = Get(d, i), lo = Get(c.min, i), hi = Get(c.max, i);
					if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / v, t2 = (hi - o) / v;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > near) { near = t1; axis = i; }
					far = Math.Min(far, t2);
					miss = near > far;
				}
				if (miss || axis < 0) continue;
				Vector3 n = Vector3.zero;
				if (axis == 0) n.x = -Math.Sign(d.x); else if (axis == 1) n.y = -Math.Sign(d.y); else n.z = -Math.Sign(d.z);
				best = near;
				found = true;
				hitInfo = new RaycastHit { point = origin + d * near, normal = n, distance = near, collider = c };
			}
			return found;
		}

		internal static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
		internal static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }
		static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
		static bool Inside(Vector3 p, Vector3 min, Vector3 max) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }

		internal static void Step(float dt)
		{
			foreach (Rigidbody body in Engine.Live().SelectMany(g => g.components).OfType<Rigidbody>().ToArray())
				Move(body, dt);
			cacheFrame = -1;
			Collider[] all = Colliders();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			Dictionary<Collider, Rigidbody> bodies = all.ToDictionary(c => c, c => c.attachedRigidbody);
			Dictionary<Collider, Vector3[]> swept = new Dictionary<Collider, Vector3[]>();
			foreach (Collider c in all)
			{
				Vector3[] b = { c.min, c.max }, p;
				if (bodies[c] != null && previous.TryGetValue(c, out p))
					b = new[] { Min(b[0], p[0]), Max(b[1], p[1]) };
				swept[c] = b;
			}
			previous = all.ToDictionary(c => c, c => new[] { c.min, c.max });
			List<Action> messages = new List<Action>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = bodies[a], rb = bodies[b];
					if ((ra == null && rb == null) || ra == rb || ignored.Contains(new KeyValuePair<Collider, Collider>(a, b))) continue;
					Vector3[] sa = swept[a], sb = swept[b];
					if (sa[0].x > sb[1].x || sb[0].x > sa[1].x || sa[0].y > sb[1].y || sb[0].y > sa[1].y || sa[0].z > sb[1].z || sb[0].z > sa[1].z) continue;
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					// Contacts only send messages: bodies are not pushed apart and keep their
					// velocities, unlike Unity, which resolves the collision.
					if (!touching.Contains(pair)) messages.Add(() => Contact(a, ra, b, rb));
				}
			touching = now;
			foreach (Action m in messages) m();
		}

		static void Contact(Collider a, Rigidbody ra, Collider b, Rigidbody rb)
		{
			Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
			bool trigger = a.isTrigger || b.isTrigger;
			Send(a, ra, trigger ? (object)b : new Collision { collider = b, relativeVelocity = va - vb }, trigger);
			Send(b, rb, trigger ? (object)a : new Collision { collider = a, relativeVelocity = vb - va }, trigger);
		}

		static void Send(Collider c, Rigidbody body, object other, bool trigger)
		{
			// Only the Enter messages are sent; Unity also sends the Stay and Exit messages.
			string message = trigger ? "OnTriggerEnter" : "OnCollisionEnter";
			if (c.destroyed) return;
			Engine.SendMessage(c.gameObject, message, other, true, false);
			if (body != null && body.gameObject != c.gameObject) Engine.SendMessage(body.gameObject, message, other, true, false);
		}

		static void Move(Rigidbody body, float dt)
		{
			Transform t = body.transform;
			Vector3 v = body.velocity;
			if (body.useGravity) v = v + gravity * dt;
			WheelCollider[] wheels = body.GetComponentsInChildren<WheelCollider>().Where(w => w.enabled).ToArray();
			if (wheels.Length > 0 && wheels.Any(w => w.isGrounded))
			{
				Vector3 forward = new Vector3(t.forward.x, 0, t.forward.z).normalized, right = Vector3.Cross(Vector3.up, forward);
				float along = Vector3.Dot(v, forward), side = Vector3.Dot(v, right);
				float brake = wheels.Sum(w => w.brakeTorque / w.radius) / body.mass * dt;
				along += wheels.Sum(w => w.motorTorque / w.radius) / body.mass * dt;
				along = Math.Abs(along) <= brake ? 0 : along - Math.Sign(along) * brake;
				if (float.IsInfinity(brake)) side = 0;
				float[] z = wheels.Select(w => t.InverseTransformPoint(w.transform.TransformPoint(w.center)).z).ToArray();
				WheelCollider[] front = wheels.Where((w, i) => z[i] > 0).ToArray();
				float wheelbase = z.Max() - z.Min(), steer = front.Length > 0 ? front.Average(w => w.steerAngle) : 0;
				if (!body.freezeRotation && steer != 0 && wheelbase > 0)
					t.rotation = Quaternion.AngleAxis(along * (float)Math.Tan(steer * Mathf.Deg2Rad) / wheelbase * Mathf.Rad2Deg * dt, Vector3.up) * t.rotation;
				side *= Math.Max(0, 1 - 5 * dt);
				v = forward * along + right * side + new Vector3(0, v.y, 0);
				foreach (WheelCollider w in wheels)
				{
					w.rpm = along / (2 * (float)Math.PI * w.radius) * 60;
					w.slip = side / 5;
				}
			}
			v = v * Mathf.Clamp01(1 - body.drag * dt);
			t.position = t.position + v * dt;
			float lift = float.MinValue;
			foreach (WheelCollider w in wheels)
			{
				Vector3 c = w.transform.TransformPoint(w.center);
				RaycastHit hit;
				if (Raycast(c, -Vector3.up, out hit, w.radius + w.suspensionDistance))
					lift = Math.Max(lift, hit.point.y + w.radius + w.suspensionDistance / 2 - c.y);
			}
			if (lift > 0)
			{
				t.position = t.position + new Vector3(0, lift, 0);
				if (v.y < 0) v.y = 0;
			}
			body.velocity = v;
		}
	}
}
