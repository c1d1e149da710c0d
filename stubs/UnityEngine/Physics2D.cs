// Stand-in for the Unity engine: 2D physics (box and circle colliders, rigid bodies, a small impulse solver,
// collision messages) and picking with Physics2D.GetRayIntersection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Transform transform { get { return collider?.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public class Rigidbody2D : Component
	{
		internal Vector2 v, pos;
		/// <summary>
		/// Simulate sets this to 1 for every body that is not kinematic, so all bodies collide as
		/// equal masses; there is no mass property, unlike Unity's Rigidbody2D, whose mass decides
		/// how impulses are split.
		/// </summary>
		internal float inv;
		public Vector2 velocity { get { return v; } set { v = value; } }
		public bool isKinematic { get; set; }
		public float gravityScale { get; set; } = 1f;
	}

	public abstract class Collider2D : Behaviour
	{
		internal int cid = ++Physics2D.count;
		internal Rigidbody2D body;
		internal Vector2 at;
		internal float minX, maxX, minY, maxY;

		public Vector2 offset { get; set; }

		internal Vector2 Center { get { return ((object)body != null ? body.pos : at) + offset; } }
		/// <summary>
		/// Extents come from size or radius alone and the shapes stay axis-aligned, and Contains
		/// also uses only the position plus offset; Unity scales and rotates colliders with their
		/// transform.
		/// </summary>
		internal abstract Vector2 Half { get; }
		internal abstract bool Contains(Vector2 p);
		internal override void AfterClone() { cid = ++Physics2D.count; body = null; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 Half { get { return size * 0.5f; } }
		internal override bool Contains(Vector2 p)
		{
			Vector2 d = p - ((Vector2)transform.position + offset);
			return Math.Abs(d.x) <= size.x / 2 && Math.Abs(d.y) <= size.y / 2;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal override Vector2 Half { get { return new Vector2(radius, radius); } }
		internal override bool Contains(Vector2 p) { return (p - ((Vector2)transform.position + offset)).sqrMagnitude <= radius * radius; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

		// Slop: overlap left in resting contacts; Touch: the gap under which a pair counts as touching.
		const float Slop = 0.005f, Touch = 0.02f, Friction = 0.4f;
		const int VelocityIterations = 8, PositionIterations = 3;

		class Contact
		{
			public Collider2D a, b;
			public float wa, wb, sep, ln, lt, order;
			public Vector2 n;
			public long id;
		}

		internal static int count;
		static readonly List<Collider2D> shapes = new List<Collider2D>();
		static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static readonly List<Contact> contacts = new List<Contact>(), pool = new List<Contact>();
		static Dictionary<long, Vector2> warm = new Dictionary<long, Vector2>(), warmNext = new Dictionary<long, Vector2>();
		static Dictionary<long, (Collider2D, Collider2D)> touching = new Dictionary<long, (Collider2D, Collider2D)>(), touchingNext = new Dictionary<long, (Collider2D, Collider2D)>();

		internal static void Reset()
		{
			gravity = new Vector2(0, -9.81f);
			warm.Clear();
			touching.Clear();
		}

		/// <summary>
		/// Only the ray origin's x and y are used: direction and distance are ignored and the hit
		/// point is the origin itself, whereas Unity casts along the ray up to distance, takes the
		/// nearest hit along it and reports where the ray meets the collider.
		/// </summary>
		public static RaycastHit2D GetRayIntersection(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var p = new Vector2(ray.origin.x, ray.origin.y);
			Collider2D c = Pick(p, layerMask);
			return new RaycastHit2D { collider = c, point = p };
		}

		// The enabled collider under p on an active object: highest sortingOrder first, then the newest object.
		internal static Collider2D Pick(Vector2 p, int mask)
		{
			Collider2D best = null;
			int order = 0, id = 0;
			foreach (GameObject g in Host.objects)
			{
				if (g.destroyed || ((1 << g.layer) & mask) == 0 || !g.activeInHierarchy) continue;
				foreach (Component c in g.components)
					if (c is Collider2D s && !s.disabled && s.Contains(p))
					{
						Renderer r = g.GetComponent<Renderer>();
						int o = r == null ? 0 : r.sortingOrder;
						if ((object)best == null || o > order || (o == order && g.id > id)) { best = s; order = o; id = g.id; }
					}
			}
			return best;
		}

		static float W(Collider2D s) { return (object)s.body == null ? 0 : s.body.inv; }
		static Vector2 V(Collider2D s) { return (object)s.body != null && s.body.inv > 0 ? s.body.v : Vector2.zero; }

		static void Apply(Contact k, Vector2 impulse)
		{
			if (k.wa > 0) k.a.body.v -= impulse * k.wa;
			if (k.wb > 0) k.b.body.v += impulse * k.wb;
		}

		internal static void Simulate(float dt)
		{
			if (dt <= 0) return;
			shapes.Clear();
			bodies.Clear();
			foreach (GameObject g in Host.objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				Rigidbody2D r = null;
				Vector2 at = Vector2.zero;
				bool placed = false;
				foreach (Component c in g.components)
				{
					if (c is Rigidbody2D x) r = x;
					else if (!(c is Collider2D)) continue;
					if (!placed) { at = g.transform.position; placed = true; }
				}
				if ((object)r != null)
				{
					r.pos = at;
					r.inv = r.isKinematic ? 0 : 1;
					if (r.inv > 0) r.v += gravity * (r.gravityScale * dt);
					bodies.Add(r);
				}
				foreach (Component c in g.components)
					if (c is Collider2D s && !s.disabled) { s.body = r; s.at = at; shapes.Add(s); }
			}

			// Broad phase: boxes grown by the distance a body may move this step, swept along y.
			foreach (Collider2D s in shapes)
			{
				Vector2 c = s.Center, h = s.Half;
				float m = 0.05f + ((object)s.body != null ? s.body.v.magnitude * dt : 0);
				s.minX = c.x - h.x - m; s.maxX = c.x + h.x + m;
				s.minY = c.y - h.y - m; s.maxY = c.y + h.y + m;
			}
			shapes.Sort((p, q) => p.minY.CompareTo(q.minY));
			contacts.Clear();
			for (int i = 0; i < shapes.Count; i++)
			{
				Collider2D a = shapes[i];
				for (int j = i + 1; j < shapes.Count && shapes[j].minY <= a.maxY; j++)
				{
					Collider2D b = shapes[j];
					if (b.minX > a.maxX || b.maxX < a.minX || W(a) + W(b) == 0 || ((object)a.body != null && a.body == (object)b.body)) continue;
					if (contacts.Count == pool.Count) pool.Add(new Contact());
					Contact k = pool[contacts.Count];
					k.a = a.cid < b.cid ? a : b;
					k.b = a.cid < b.cid ? b : a;
					k.wa = W(k.a); k.wb = W(k.b);
					Test(k.a, k.b, out k.n, out k.sep);
					k.id = ((long)k.a.cid << 32) | (uint)k.b.cid;
					Vector2 w;
					warm.TryGetValue(k.id, out w);
					k.ln = w.x; k.lt = w.y;
					// Lower contacts first; a body's contacts with fixed things before those with other bodies.
					float ya = k.wa > 0 ? k.a.body.pos.y : float.MaxValue, yb = k.wb > 0 ? k.b.body.pos.y : float.MaxValue;
					k.order = Math.Min(ya, yb) - (k.wa == 0 || k.wb == 0 ? 0.5f : 0);
					contacts.Add(k);
				}
			}
			contacts.Sort((p, q) => p.order.CompareTo(q.order));

			// Velocities: sequential impulses with accumulated, clamped normal and friction impulses, warm started.
			foreach (Contact k in contacts) Apply(k, k.n * k.ln + new Vector2(-k.n.y, k.n.x) * k.lt);
			for (int it = 0; it < VelocityIterations; it++)
				foreach (Contact k in contacts)
				{
					float w = k.wa + k.wb;
					Vector2 t = new Vector2(-k.n.y, k.n.x);
					float target = k.sep > 0 ? -k.sep / dt : 0;
					float old = k.ln;
					k.ln = Math.Max(old + (target - Vector2.Dot(V(k.b) - V(k.a), k.n)) / w, 0);
					Apply(k, k.n * (k.ln - old));
					old = k.lt;
					float limit = Friction * k.ln;
					k.lt = Mathf.Clamp(old - Vector2.Dot(V(k.b) - V(k.a), t) / w, -limit, limit);
					Apply(k, t * (k.lt - old));
				}
			foreach (Rigidbody2D r in bodies) if (r.inv > 0) r.pos += r.v * dt;

			// Positions: push overlapping pairs apart without touching the velocities.
			for (int it = 0; it < PositionIterations; it++)
				foreach (Contact k in contacts)
				{
					Vector2 n;
					Test(k.a, k.b, out n, out k.sep);
					float c = -k.sep - Slop;
					if (c <= 0) continue;
					c = Math.Min(c * 0.8f, 0.2f) / (k.wa + k.wb);
					if (k.wa > 0) k.a.body.pos -= n * (c * k.wa);
					if (k.wb > 0) k.b.body.pos += n * (c * k.wb);
				}
			foreach (Rigidbody2D r in bodies)
				if (r.inv > 0) { Transform t = r.transform; t.position = new Vector3(r.pos.x, r.pos.y, t.position.z); }

			warmNext.Clear();
			touchingNext.Clear();
			foreach (Contact k in contacts)
			{
				if (k.ln > 0) warmNext[k.id] = new Vector2(k.ln, k.lt);
				if (k.sep <= Touch) touchingNext[k.id] = (k.a, k.b);
			}
			var swap = warm; warm = warmNext; warmNext = swap;
			var messages = new List<(Collider2D, Collider2D, string)>();
			foreach (var kv in touchingNext)
				messages.Add((kv.Value.Item1, kv.Value.Item2, touching.ContainsKey(kv.Key) ? "OnCollisionStay2D" : "OnCollisionEnter2D"));
			foreach (var kv in touching)
				if (!touchingNext.ContainsKey(kv.Key) && Live(kv.Value.Item1) && Live(kv.Value.Item2))
					messages.Add((kv.Value.Item1, kv.Value.Item2, "OnCollisionExit2D"));
			var swap2 = touching; touching = touchingNext; touchingNext = swap2;
			foreach ((Collider2D a, Collider2D b, string message) in messages)
			{
				Deliver(a, b, message);
				Deliver(b, a, message);
			}
		}

		static bool Live(Collider2D c) { return c.Alive && !c.disabled && c.go.activeInHierarchy; }

		static void Deliver(Collider2D self, Collider2D other, string message)
		{
			if (!Live(self)) return;
			var collision = new Collision2D { collider = other, otherCollider = self };
			foreach (Component c in self.go.components.ToArray()) if (c is MonoBehaviour b && b.awoken) Host.Send(b, message, collision);
		}

		// Separation of two shapes (negative when they overlap) and the normal from a to b.
		static void Test(Collider2D a, Collider2D b, out Vector2 n, out float sep)
		{
			var ca = a as CircleCollider2D;
			var cb = b as CircleCollider2D;
			Vector2 pa = a.Center, pb = b.Center;
			if (ca != null && cb != null)
			{
				Vector2 d = pb - pa;
				float l = d.magnitude;
				n = l > 1e-6f ? d / l : Vector2.up;
				sep = l - ca.radius - cb.radius;
			}
			else if (ca != null) CircleBox(pa, ca.radius, pb, b.Half, out n, out sep);
			else if (cb != null) { CircleBox(pb, cb.radius, pa, a.Half, out n, out sep); n = -n; }
			else
			{
				Vector2 h = a.Half + b.Half, d = pb - pa;
				float ox = h.x - Math.Abs(d.x), oy = h.y - Math.Abs(d.y);
				if (ox < oy) { n = new Vector2(d.x < 0 ? -1 : 1, 0); sep = -ox; }
				else { n = new Vector2(0, d.y < 0 ? -1 : 1); sep = -oy; }
			}
		}

		// Normal from the circle towards the box.
		static void CircleBox(Vector2 c, float r, Vector2 box, Vector2 h, out Vector2 n, out float sep)
		{
			Vector2 d = c - box;
			float ex = h.x - Math.Abs(d.x), ey = h.y - Math.Abs(d.y);
			if (ex >= 0 && ey >= 0)
			{
				if (ex < ey) { n = new Vector2(d.x < 0 ? 1 : -1, 0); sep = -ex - r; }
				else { n = new Vector2(0, d.y < 0 ? 1 : -1); sep = -ey - r; }
				return;
			}
			Vector2 v = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y)) - d;
			float l = v.magnitude;
			n = v / l;
			sep = l - r;
		}
	}
}
