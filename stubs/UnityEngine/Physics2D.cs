// Stand-in for UnityEngine's 2D physics (engine not available): colliders as boxes and circles, rigidbodies moved by
// velocity and gravity, trigger/collision messages between overlapping colliders on colliding layers, Linecast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CollisionDetectionMode2D { None = 0, Continuous = 1 }
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1 }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 center { get; set; }
        internal Rigidbody2D Body { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual bool IsCircle { get { return false; } }
        internal virtual float WorldRadius { get { return 0f; } }
        internal Vector2 WorldCenter { get { return transform.TransformPoint(center); } }
        internal virtual void Box(out Vector2 min, out Vector2 max) { min = max = WorldCenter; }
        internal bool Live { get { return !destroyed && enabled && go != null && go.activeInHierarchy; } }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override void Box(out Vector2 min, out Vector2 max)
        {
            min = new Vector2(float.MaxValue, float.MaxValue); max = -min;
            for (int i = 0; i < 4; i++)
            {
                Vector2 p = transform.TransformPoint(center + new Vector2((i & 1) == 0 ? -size.x / 2f : size.x / 2f, i < 2 ? -size.y / 2f : size.y / 2f));
                min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y)); max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
            }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override bool IsCircle { get { return true; } }
        internal override float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override void Box(out Vector2 min, out Vector2 max)
        {
            Vector2 c = WorldCenter, r = new Vector2(WorldRadius, WorldRadius);
            min = c - r; max = c + r;
        }
    }

    public sealed class Rigidbody2D : Component
    {
        internal Vector2 force;
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        /// <summary>
        /// fixedAngle, interpolation and collisionDetectionMode are only stored here: FixedStep
        /// never rotates a body or smooths its position between steps, and Continuous does not keep
        /// a fast body from passing through a thin collider within one step, as it does in Unity.
        /// </summary>
        public bool fixedAngle { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        // Applied over the next physics step, as a continuous force.
        public void AddForce(Vector2 f) { force += f; }
        internal bool Dynamic { get { return !isKinematic && !destroyed && go != null && go.activeInHierarchy; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    // Boxes are tested by their world-aligned extent. A pair is considered when one side has a rigidbody (on its object
    // or a parent); solid pairs need a non-kinematic one, which is pushed out of the other along the shortest way.
    // As in Unity 4, a pair that ends because a collider was disabled, deactivated or destroyed gets no Exit message.
    public class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static readonly Dictionary<long, KeyValuePair<bool, Collider2D[]>> pairs = new Dictionary<long, KeyValuePair<bool, Collider2D[]>>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { LayerMask.SetIgnore(layer1, layer2, ignore); }

        // Triggers are hit too, and a collider around the start point is hit at the start point.
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            float bestT = float.MaxValue;
            Vector2 d = end - start;
            foreach (Collider2D c in Colliders())
            {
                float t;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !SegmentHits(c, start, d, out t) || t >= bestT) continue;
                bestT = t;
                best = new RaycastHit2D { collider = c, point = start + d * t };
            }
            return best;
        }

        static bool SegmentHits(Collider2D c, Vector2 s, Vector2 d, out float t)
        {
            t = 0f;
            if (c.IsCircle)
            {
                Vector2 m = s - c.WorldCenter;
                float r = c.WorldRadius, cc = m.sqrMagnitude - r * r;
                if (cc <= 0f) return true;
                float a = d.sqrMagnitude, b = m.x * d.x + m.y * d.y, disc = b * b - a * cc;
                if (a == 0f || disc < 0f) return false;
                t = (-b - (float)Math.Sqrt(disc)) / a;
                return t >= 0f && t <= 1f;
            }
            Vector2 min, max;
            c.Box(out min, out max);
            float t0 = 0f, t1 = 1f;
            for (int i = 0; i < 2; i++)
            {
                float o = i == 0 ? s.x : s.y, dv = i == 0 ? d.x : d.y, lo = i == 0 ? min.x : min.y, hi = i == 0 ? max.x : max.y;
                if (Math.Abs(dv) < 1e-9f) { if (o <= lo || o >= hi) return false; continue; } // a segment along an edge only grazes it
                float a = (lo - o) / dv, b = (hi - o) / dv;
                if (a > b) { float x = a; a = b; b = x; }
                t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
                if (t0 > t1) return false;
            }
            t = t0;
            return true;
        }

        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (Component c in EngineHost.live) if (c is Collider2D col && col.Live) list.Add(col);
            return list;
        }

        // Push: how far a must move to leave b.
        static bool Overlap(Collider2D a, Collider2D b, out Vector2 push)
        {
            push = Vector2.zero;
            if (a.IsCircle && b.IsCircle)
            {
                Vector2 d = a.WorldCenter - b.WorldCenter;
                float r = a.WorldRadius + b.WorldRadius, m = d.magnitude;
                if (m >= r) return false;
                push = m > 1e-6f ? d / m * (r - m) : new Vector2(0f, r);
                return true;
            }
            if (a.IsCircle != b.IsCircle)
            {
                Collider2D circle = a.IsCircle ? a : b, box = a.IsCircle ? b : a;
                Vector2 min, max, c = circle.WorldCenter;
                box.Box(out min, out max);
                Vector2 p = new Vector2(Mathf.Clamp(c.x, min.x, max.x), Mathf.Clamp(c.y, min.y, max.y)), d = c - p;
                float r = circle.WorldRadius, m = d.magnitude;
                if (m >= r) return false;
                if (m > 1e-6f) { push = d / m * (r - m); if (!a.IsCircle) push = -push; return true; }
            }
            Vector2 amin, amax, bmin, bmax;
            a.Box(out amin, out amax); b.Box(out bmin, out bmax);
            float dx1 = amax.x - bmin.x, dx2 = bmax.x - amin.x, dy1 = amax.y - bmin.y, dy2 = bmax.y - amin.y;
            if (dx1 <= 0f || dx2 <= 0f || dy1 <= 0f || dy2 <= 0f) return false;
            float px = dx1 < dx2 ? -dx1 : dx2, py = dy1 < dy2 ? -dy1 : dy2;
            push = Math.Abs(px) < Math.Abs(py) ? new Vector2(px, 0f) : new Vector2(0f, py);
            return true;
        }

        internal static void FixedStep()
        {
            float dt = Time.fixedDeltaTime;
            Physics.Step(dt);
            foreach (Component c in EngineHost.live.ToArray())
            {
                if (!(c is Rigidbody2D rb) || !rb.Dynamic) continue;
                rb.velocity += (gravity * rb.gravityScale + rb.force / (rb.mass > 0f ? rb.mass : 1f)) * dt;
                rb.force = Vector2.zero;
                rb.transform.position += (Vector3)(rb.velocity * dt);
            }
            List<Collider2D> cols = Colliders();
            int n = cols.Count;
            var rbs = new Rigidbody2D[n];
            var mins = new Vector2[n];
            var maxs = new Vector2[n];
            var order = new int[n];
            for (int i = 0; i < n; i++) { rbs[i] = cols[i].Body; cols[i].Box(out mins[i], out maxs[i]); order[i] = i; }
            Array.Sort(order, (x, y) => mins[x].x.CompareTo(mins[y].x));
            var now = new HashSet<long>();
            var events = new List<KeyValuePair<string, Collider2D[]>>();
            for (int oi = 0; oi < n; oi++)
                for (int oj = oi + 1; oj < n && mins[order[oj]].x <= maxs[order[oi]].x; oj++)
                {
                    int i = order[oi], j = order[oj];
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = rbs[i], rb = rbs[j];
                    if (mins[i].y > maxs[j].y || mins[j].y > maxs[i].y || ra == rb || LayerMask.Ignores(a.gameObject.layer, b.gameObject.layer)) continue;
                    bool trigger = a.isTrigger || b.isTrigger, da = ra != null && ra.Dynamic, db = rb != null && rb.Dynamic;
                    Vector2 push;
                    if (!trigger && !da && !db || !Overlap(a, b, out push)) continue;
                    // When both bodies are dynamic, each moves half the push whatever their
                    // masses, whereas Unity's solver shares the correction by mass.
                    if (!trigger) { Separate(ra, da, push, db ? 0.5f : 1f); Separate(rb, db, -push, da ? 0.5f : 1f); }
                    long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                    now.Add(key);
                    string kind = (trigger ? "OnTrigger" : "OnCollision") + (pairs.ContainsKey(key) ? "Stay2D" : "Enter2D");
                    pairs[key] = new KeyValuePair<bool, Collider2D[]>(trigger, new[] { a, b });
                    events.Add(new KeyValuePair<string, Collider2D[]>(kind, new[] { a, b }));
                }
            foreach (long key in new List<long>(pairs.Keys))
            {
                if (now.Contains(key)) continue;
                Collider2D[] p = pairs[key].Value;
                if (p[0].Live && p[1].Live) events.Add(new KeyValuePair<string, Collider2D[]>(pairs[key].Key ? "OnTriggerExit2D" : "OnCollisionExit2D", p));
                pairs.Remove(key);
            }
            foreach (var e in events) { Send(e.Key, e.Value[0], e.Value[1]); Send(e.Key, e.Value[1], e.Value[0]); }
        }

        /// <summary>
        /// Only the part of the velocity that points into the contact is removed, so bodies neither
        /// bounce nor slow by friction, whereas Unity applies the colliders' physics materials.
        /// </summary>
        static void Separate(Rigidbody2D rb, bool dynamic, Vector2 push, float share)
        {
            if (!dynamic || push == Vector2.zero) return;
            rb.transform.position += (Vector3)(push * share);
            Vector2 n = push.normalized, v = rb.velocity;
            float into = v.x * n.x + v.y * n.y;
            if (into < 0f) rb.velocity = v - n * into;
        }

        // To the collider's object and, when the collider sits on a child, to its rigidbody's object.
        static void Send(string message, Collider2D self, Collider2D other)
        {
            if (self.destroyed || self.go == null) return;
            object arg = message.StartsWith("OnTrigger") ? (object)other : new Collision2D { collider = other };
            self.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody2D rb = self.Body;
            if (rb != null && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
