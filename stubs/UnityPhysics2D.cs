// Stand-in for the Unity engine's 2D physics (UnityEngine): box and circle colliders in world space, overlap, ray and
// box-cast queries, rigid bodies moved by their velocity and gravity and stopped by the static colliders, and the
// trigger messages. Rotation is ignored; circles take part in casts as their bounding boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        public bool freezeRotation {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }
    }

    public abstract class Collider2D : Behaviour {
        public bool isTrigger;
        public Vector2 offset;

        public abstract Bounds bounds { get; }

        public Rigidbody2D attachedRigidbody {
            get {
                for (Transform t = transform; t != null; t = t.parent) {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector3 Center { get { Vector3 s = transform.lossyScale; return transform.position + new Vector3(offset.x * s.x, offset.y * s.y); } }

        internal Vector2 Closest(Vector2 p) {
            Bounds b = bounds;
            return new Vector2(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y));
        }

        internal virtual bool Overlaps(Vector2 p, float radius) { return (Closest(p) - p).magnitude <= radius; }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds {
            get { Vector3 s = transform.lossyScale; return new Bounds(Center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0)); }
        }
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;

        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        public override Bounds bounds { get { float d = WorldRadius * 2; return new Bounds(Center, new Vector3(d, d, 0)); } }
        internal override bool Overlaps(Vector2 p, float r) { return (p - (Vector2)Center).magnitude <= r + WorldRadius; }
    }

    public struct RaycastHit2D {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D {
        /// <summary>
        /// A fixed downward pull of 9.81 is used here, where Unity's Physics2D.gravity is a
        /// settable vector.
        /// </summary>
        public const float Gravity = 9.81f;
        internal static HashSet<(Collider2D, Collider2D)> pairs = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders(int mask) {
            return Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy && (mask & 1 << o.layer) != 0)
                .SelectMany(o => o.GetComponents<Collider2D>()).Where(c => c.enabled);
        }

        /// <summary>
        /// Defaults to every layer, while Unity's default layer mask leaves out the Ignore Raycast
        /// layer.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1) {
            return Colliders(layerMask).FirstOrDefault(c => c.Overlaps(point, radius));
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5) {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5) {
            Vector2 d = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask)) {
                Bounds b = c.bounds;
                float near = 0, far = distance;
                if (Slab(origin.x, d.x, b.min.x, b.max.x, ref near, ref far) && Slab(origin.y, d.y, b.min.y, b.max.y, ref near, ref far)) {
                    hits.Add(new RaycastHit2D { collider = c, point = origin + d * near, distance = near });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float o, float d, float min, float max, ref float near, ref float far) {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        // The box swept from origin along direction; the angle is ignored.
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5) {
            Vector2 end = origin + direction.normalized * distance, half = size / 2;
            Vector2 min = new Vector2(Math.Min(origin.x, end.x) - half.x, Math.Min(origin.y, end.y) - half.y);
            Vector2 max = new Vector2(Math.Max(origin.x, end.x) + half.x, Math.Max(origin.y, end.y) + half.y);
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask)) {
                Bounds b = c.bounds;
                if (b.min.x <= max.x && b.max.x >= min.x && b.min.y <= max.y && b.max.y >= min.y) {
                    // The hit point is the collider's point nearest origin, and distance is
                    // measured to that point. Unity instead reports where the swept box first
                    // touches and how far it travelled.
                    Vector2 p = c.Closest(origin);
                    hits.Add(new RaycastHit2D { collider = c, point = p, distance = (p - origin).magnitude });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Touch(Collider2D a, Collider2D b) {
            if (a is CircleCollider2D ca) return b.Overlaps(ca.Center, ca.WorldRadius - 0.0001f);
            if (b is CircleCollider2D cb) return a.Overlaps(cb.Center, cb.WorldRadius - 0.0001f);
            Bounds x = a.bounds, y = b.bounds;
            return x.min.x < y.max.x && x.max.x > y.min.x && x.min.y < y.max.y && x.max.y > y.min.y;
        }

        // One physics step: bodies fall and move, solid statics stop them, then the trigger messages go out.
        internal static void Simulate(float dt) {
            List<Collider2D> all = Colliders(-1).ToList();
            Dictionary<Collider2D, Rigidbody2D> body = all.ToDictionary(c => c, c => c.attachedRigidbody);
            // Only these static colliders block movement, so two dynamic bodies pass through each
            // other, unlike in Unity.
            List<Collider2D> statics = all.Where(c => !c.isTrigger && body[c] == null).ToList();
            foreach (Rigidbody2D rb in Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList()) {
                Vector2 v = rb.velocity;
                if (!rb.isKinematic) v.y -= Gravity * rb.gravityScale * dt;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0;
                List<Collider2D> own = rb.isKinematic ? new List<Collider2D>() : all.Where(c => !c.isTrigger && body[c] == rb).ToList();
                float dx = Move(rb, own, statics, 0, v.x * dt), dy = Move(rb, own, statics, 1, v.y * dt);
                if (dx != v.x * dt) v.x = 0;
                if (dy != v.y * dt) v.y = 0;
                rb.velocity = v;
            }

            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++) {
                for (int j = i + 1; j < all.Count; j++) {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = body[a], rb = body[b];
                    if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb && Touch(a, b)) now.Add((a, b));
                }
            }
            foreach ((Collider2D, Collider2D) p in now) Message(p, pairs.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach ((Collider2D, Collider2D) p in pairs.Where(p => !now.Contains(p)).ToList()) Message(p, "OnTriggerExit2D");
            pairs = now;
        }

        // How far the body's solid colliders may move along the axis before a static one stops them.
        static float Move(Rigidbody2D rb, List<Collider2D> own, List<Collider2D> statics, int axis, float delta) {
            const float eps = 0.001f;
            float allowed = delta;
            foreach (Collider2D c in own) {
                Bounds b = c.bounds;
                foreach (Collider2D s in statics) {
                    Bounds o = s.bounds;
                    bool across = axis == 0 ? b.min.y < o.max.y - eps && b.max.y > o.min.y + eps : b.min.x < o.max.x - eps && b.max.x > o.min.x + eps;
                    if (!across) continue;
                    float bMin = axis == 0 ? b.min.x : b.min.y, bMax = axis == 0 ? b.max.x : b.max.y;
                    float oMin = axis == 0 ? o.min.x : o.min.y, oMax = axis == 0 ? o.max.x : o.max.y;
                    if (delta > 0 && bMax <= oMin + eps && bMax + allowed > oMin) allowed = oMin - bMax;
                    if (delta < 0 && bMin >= oMax - eps && bMin + allowed < oMax) allowed = oMax - bMin;
                }
            }
            Vector3 p = rb.transform.position;
            rb.transform.position = axis == 0 ? new Vector3(p.x + allowed, p.y, p.z) : new Vector3(p.x, p.y + allowed, p.z);
            return allowed;
        }

        static void Message((Collider2D, Collider2D) pair, string message) {
            Deliver(pair.Item1, pair.Item2, message);
            Deliver(pair.Item2, pair.Item1, message);
        }

        static void Deliver(Collider2D self, Collider2D other, string message) {
            if (self.gameObject.destroyed) return;
            self.gameObject.SendMessage(message, other);
            Rigidbody2D rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(message, other);
        }
    }
}
