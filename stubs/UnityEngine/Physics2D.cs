// Plain stand-in for the Unity engine: 2D physics. Bodies integrate velocity and gravity, colliders are
// axis-aligned boxes, a dynamic body is pushed out of solid colliders, and trigger and collision messages,
// raycasts and overlaps work against those boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum ForceMode2D { Force, Impulse }

	/// <summary>A body moved by the physics step.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		/// <summary>
		/// angularVelocity and freezeRotation are never read by the step in this stub, so a body
		/// never turns on its own; Unity turns the body by its angular velocity each step unless
		/// rotation is frozen.
		/// </summary>
		public float angularVelocity, gravityScale = 1, mass = 1, drag;
		public bool simulated = true, freezeRotation;
		[SerializeField] RigidbodyType2D type;
		internal Vector2 force;
		internal Vector2? moveTarget;

		public RigidbodyType2D bodyType
		{
			get { return type; }
			set {
				type = value;
				if (value == RigidbodyType2D.Static) velocity = Vector2.zero;
			}
		}
		public bool isKinematic { get { return type == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}
		public float rotation
		{
			get { return transform.eulerAngles.z; }
			set { transform.rotation = Quaternion.Euler(0, 0, value); }
		}
		public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
		public void AddForce(Vector2 f, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse) velocity += f / mass;
			else force += f;
		}
		public void MovePosition(Vector2 target) { moveTarget = target; }
		/// <summary>
		/// Does nothing in this stub; in Unity, Sleep stops the body being simulated until it is
		/// woken.
		/// </summary>
		public void Sleep() { }
	}

	/// <summary>An axis-aligned box in world space, from the object's position, scale and offset.</summary>
	public class Collider2D : Behaviour
	{
		public bool isTrigger, usedByEffector;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		/// <summary>
		/// The box here ignores the object's rotation, so a turned collider keeps its unturned
		/// extent; in Unity the shape turns with the object.
		/// </summary>
		protected virtual Vector2 LocalSize { get { return Vector2.zero; } }
		public Bounds bounds
		{
			get {
				Vector3 s = transform.lossyScale;
				Vector2 size = LocalSize;
				return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public float edgeRadius;
		protected override Vector2 LocalSize { get { return size + Vector2.one * edgeRadius * 2; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		/// <summary>
		/// A circle acts as a square of side twice the radius in this stub, since every shape here
		/// is an axis-aligned box; Unity tests the real circle.
		/// </summary>
		protected override Vector2 LocalSize { get { return Vector2.one * radius * 2; } }
	}

	/// <summary>Makes its collider one-way: solid only to what lands on it from above.</summary>
	public class PlatformEffector2D : Behaviour
	{
		/// <summary>
		/// surfaceArc and useColliderMask are not read in this stub: a one-way collider only ever
		/// blocks downward moves, whatever the arc, while Unity uses surfaceArc to choose which
		/// side is solid.
		/// </summary>
		public float surfaceArc = 180;
		public bool useColliderMask = true, useOneWay = true;
	}

	public struct ContactPoint2D
	{
		public Vector2 point, normal;
		public Collider2D collider, otherCollider;
	}

	/// <summary>What a collision message tells one side about the other.</summary>
	public class Collision2D
	{
		public Collider2D collider, otherCollider;
		public Rigidbody2D rigidbody, otherRigidbody;
		public ContactPoint2D[] contacts;
		public bool enabled = true;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point, normal;
		public float distance, fraction;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public const int AllLayers = ~0;
		public static Vector2 gravity = new Vector2(0, -9.81f);
		public static bool queriesHitTriggers = true;
		const float contactOffset = 0.02f;

		static List<Collider2D> colliders = new List<Collider2D>();
		static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
		static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

		internal static void Track(Component c)
		{
			if (c is Collider2D col) colliders.Add(col);
			else if (c is Rigidbody2D body) bodies.Add(body);
		}

		internal static void Reset()
		{
			colliders.Clear();
			bodies.Clear();
			ignored.Clear();
			ignoredLayers.Clear();
			contacts.Clear();
			gravity = new Vector2(0, -9.81f);
		}

		public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }
			else { ignoredLayers.Remove((layer1, layer2)); ignoredLayers.Remove((layer2, layer1)); }
		}

		static bool Live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.IsAsset; }
		static Collider2D[] LiveColliders()
		{
			colliders.RemoveAll(c => c.destroyed);
			return colliders.Where(c => c.enabled && Live(c)).ToArray();
		}
		static bool Collide(Collider2D a, Collider2D b)
		{
			return !ignored.Contains((a, b)) && !ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));
		}
		internal static bool Contains(Bounds b, Vector2 p) { return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; }
		static float Gap(Bounds a, Bounds b, int axis)
		{
			return Mathf.Max(a.min[axis] - b.max[axis], b.min[axis] - a.max[axis]);
		}

		/// <summary>One physics step: move the bodies, then send the trigger and collision messages.</summary>
		internal static void Simulate(float dt)
		{
			Collider2D[] live = LiveColliders();
			bodies.RemoveAll(b => b.destroyed);
			foreach (Rigidbody2D body in bodies.ToArray()) {
				if (!Live(body) || !body.simulated || body.bodyType == RigidbodyType2D.Static)
					continue;
				if (body.bodyType == RigidbodyType2D.Dynamic) {
					body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
					body.velocity *= 1 / (1 + body.drag * dt);
				}
				body.force = Vector2.zero;
				Vector2 delta = body.moveTarget.HasValue ? body.moveTarget.Value - body.position : body.velocity * dt;
				body.moveTarget = null;
				Collider2D[] own = live.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToArray();
				if (body.bodyType == RigidbodyType2D.Kinematic || own.Length == 0) {
					body.position += delta;
					continue;
				}
				int steps = Mathf.Clamp(Mathf.CeilToInt(Mathf.Max(Mathf.Abs(delta.x), Mathf.Abs(delta.y)) / 0.2f), 1, 20);
				for (int i = 0; i < steps; i++) {
					MoveAxis(body, own, live, 0, delta.x / steps);
					MoveAxis(body, own, live, 1, delta.y / steps);
				}
				Separate(body, own, live);
			}
			Contacts(LiveColliders());
		}

		/// <summary>Moves the body along one axis and pushes it back out of the solids that move took it into.</summary>
		static void MoveAxis(Rigidbody2D body, Collider2D[] own, Collider2D[] live, int axis, float d)
		{
			if (d == 0)
				return;
			Vector3 p = body.transform.position;
			p[axis] += d;
			body.transform.position = p;
			foreach (Collider2D c in own)
				foreach (Collider2D o in Solids(body, c, live)) {
					Bounds a = c.bounds, b = o.bounds;
					float shift = d > 0 ? b.min[axis] - a.max[axis] : b.max[axis] - a.min[axis];
					if (Gap(a, b, 0) >= 0 || Gap(a, b, 1) >= 0 || Mathf.Abs(shift) > Mathf.Abs(d) + 0.01f)
						continue;
					PlatformEffector2D oneWay = o.usedByEffector ? o.GetComponent<PlatformEffector2D>() : null;
					if (oneWay != null && oneWay.useOneWay && (axis == 0 || d > 0))
						continue;
					Push(body, axis, shift);
				}
		}

		/// <summary>Pushes the body out of solids it overlapped before it moved, the shortest way.</summary>
		static void Separate(Rigidbody2D body, Collider2D[] own, Collider2D[] live)
		{
			foreach (Collider2D c in own)
				foreach (Collider2D o in Solids(body, c, live)) {
					Bounds a = c.bounds, b = o.bounds;
					if (Gap(a, b, 0) >= 0 || Gap(a, b, 1) >= 0 || o.usedByEffector)
						continue;
					int axis = Gap(a, b, 0) > Gap(a, b, 1) ? 0 : 1;
					Push(body, axis, a.center[axis] < b.center[axis] ? b.min[axis] - a.max[axis] : b.max[axis] - a.min[axis]);
				}
		}

		static IEnumerable<Collider2D> Solids(Rigidbody2D body, Collider2D c, Collider2D[] live)
		{
			return live.Where(o => !o.isTrigger && o.attachedRigidbody != body && Collide(c, o));
		}

		static void Push(Rigidbody2D body, int axis, float shift)
		{
			Vector3 p = body.transform.position;
			p[axis] += shift;
			body.transform.position = p;
			Vector2 v = body.velocity;
			if (v[axis] * shift < 0) v[axis] = 0;
			body.velocity = v;
		}

		static void Contacts(Collider2D[] live)
		{
			Dictionary<(Collider2D, Collider2D), bool> now = new Dictionary<(Collider2D, Collider2D), bool>();
			Rigidbody2D[] owners = live.Select(c => c.attachedRigidbody).ToArray();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++) {
					Collider2D a = live[i], b = live[j];
					Rigidbody2D ra = owners[i], rb = owners[j];
					if ((ra == null && rb == null) || ra == rb || !Collide(a, b))
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !(ra != null && ra.bodyType == RigidbodyType2D.Dynamic) && !(rb != null && rb.bodyType == RigidbodyType2D.Dynamic))
						continue;
					Bounds ba = a.bounds, bb = b.bounds;
					float reach = trigger ? 0 : contactOffset;
					if (Gap(ba, bb, 0) > reach || Gap(ba, bb, 1) > reach)
						continue;
					now[(a, b)] = trigger;
				}
			foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in now)
				Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, contacts.ContainsKey(pair.Key) ? "Stay" : "Enter");
			foreach (KeyValuePair<(Collider2D, Collider2D), bool> pair in contacts)
				if (!now.ContainsKey(pair.Key))
					Notify(pair.Key.Item1, pair.Key.Item2, pair.Value, "Exit");
			contacts = now;
		}

		static void Notify(Collider2D a, Collider2D b, bool trigger, string phase)
		{
			if (trigger) {
				Tell(a, "OnTrigger" + phase + "2D", b);
				Tell(b, "OnTrigger" + phase + "2D", a);
			} else {
				Tell(a, "OnCollision" + phase + "2D", Describe(a, b));
				Tell(b, "OnCollision" + phase + "2D", Describe(b, a));
			}
		}

		static void Tell(Collider2D self, string message, object arg)
		{
			if (self.destroyed || !self.gameObject.activeInHierarchy)
				return;
			Messages.Send(self.gameObject, message, arg, true, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				Messages.Send(body.gameObject, message, arg, true, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The collision as the first collider sees it: the normal points from the other into it.</summary>
		static Collision2D Describe(Collider2D self, Collider2D other)
		{
			Bounds a = self.bounds, b = other.bounds;
			Vector2 normal = Gap(a, b, 1) >= Gap(a, b, 0)
				? (a.center.y >= b.center.y ? Vector2.up : Vector2.down)
				: (a.center.x >= b.center.x ? Vector2.right : Vector2.left);
			Vector2 point = new Vector2((Mathf.Max(a.min.x, b.min.x) + Mathf.Min(a.max.x, b.max.x)) / 2, (Mathf.Max(a.min.y, b.min.y) + Mathf.Min(a.max.y, b.max.y)) / 2);
			Rigidbody2D rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			return new Collision2D {
				collider = other, otherCollider = self, rigidbody = ro, otherRigidbody = rs,
				contacts = new[] { new ContactPoint2D { point = point, normal = normal, collider = other, otherCollider = self } }
			};
		}

		static IEnumerable<Collider2D> Queried(int layerMask)
		{
			return LiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger));
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 dir = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Queried(layerMask)) {
				Bounds b = c.bounds;
				float enter = 0, exit = distance;
				int enterAxis = -1;
				bool miss = false;
				for (int axis = 0; axis < 2 && !miss; axis++) {
					if (Mathf.Abs(dir[axis]) < 1e-8f) {
						miss = origin[axis] < b.min[axis] || origin[axis] > b.max[axis];
						continue;
					}
					float t1 = (b.min[axis] - origin[axis]) / dir[axis], t2 = (b.max[axis] - origin[axis]) / dir[axis];
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > enter) { enter = t1; enterAxis = axis; }
					exit = Mathf.Min(exit, t2);
					miss = enter > exit;
				}
				if (miss)
					continue;
				Vector2 normal = -dir;
				if (enterAxis >= 0) {
					normal = Vector2.zero;
					normal[enterAxis] = -Mathf.Sign(dir[enterAxis]);
				}
				hits.Add(new RaycastHit2D { collider = c, point = origin + dir * enter, normal = normal, distance = enter,
					fraction = float.IsInfinity(distance) ? 0 : enter / distance });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			return Queried(layerMask).FirstOrDefault(c => Contains(c.bounds, point));
		}

		/// <summary>
		/// angle is ignored in this stub, so the query box is never rotated; Unity turns the box by
		/// angle before testing overlaps.
		/// </summary>
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
		{
			Bounds box = new Bounds(point, size);
			return Queried(layerMask).Where(c => Gap(c.bounds, box, 0) <= 0 && Gap(c.bounds, box, 1) <= 0).ToArray();
		}

		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
		{
			return OverlapBoxAll(point, size, angle, layerMask).FirstOrDefault();
		}
	}
}
