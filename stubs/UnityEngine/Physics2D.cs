// Stand-in for Unity's 2D physics (UnityEngine): colliders as boxes and circles (a polygon is taken as
// its bounds), Physics2D.Raycast by layer mask, and OnTriggerEnter2D when a trigger overlap begins.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // The collider's rectangle around its object, before scale: lower left and upper right corner.
        protected abstract Vector2[] LocalCorners { get; }

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale, p = transform.position;
                Vector2[] c = LocalCorners;
                // Rotation is ignored, so a rotated collider keeps the unrotated box; Unity's
                // bounds enclose the rotated shape.
                Vector2 a = new Vector2(p.x + c[0].x * s.x, p.y + c[0].y * s.y), b = new Vector2(p.x + c[1].x * s.x, p.y + c[1].y * s.y);
                return new Bounds((a + b) / 2, new Vector2(Math.Abs(b.x - a.x), Math.Abs(b.y - a.y)));
            }
        }

        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isPrefab; } }

        // Distance along the ray (direction of length 1) to this collider, or -1; 0 when the ray starts inside.
        internal virtual float Cast(Vector2 origin, Vector2 dir, out Vector2 normal)
        {
            Bounds b = bounds;
            float tMin = 0, tMax = float.PositiveInfinity;
            normal = -dir;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                float lo = axis == 0 ? b.min.x : b.min.y, hi = axis == 0 ? b.max.x : b.max.y;
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi) return -1;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                float sign = -1;
                if (t1 > t2)
                {
                    (t1, t2) = (t2, t1);
                    sign = 1;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    normal = axis == 0 ? new Vector2(sign, 0) : new Vector2(0, sign);
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return -1;
            }
            return tMin;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        protected override Vector2[] LocalCorners { get { return new[] { offset - size / 2, offset + size / 2 }; } }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        protected override Vector2[] LocalCorners
        {
            get
            {
                Vector2 min = points.Length == 0 ? Vector2.zero : points[0], max = min;
                foreach (Vector2 p in points)
                {
                    min = new Vector2(Math.Min(min.x, p.x), Math.Min(min.y, p.y));
                    max = new Vector2(Math.Max(max.x, p.x), Math.Max(max.y, p.y));
                }
                return new[] { offset + min, offset + max };
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        protected override Vector2[] LocalCorners { get { return new[] { offset - Vector2.one * radius, offset + Vector2.one * radius }; } }

        internal override float Cast(Vector2 origin, Vector2 dir, out Vector2 normal)
        {
            Vector2 center = bounds.center;
            // The radius scales with the x scale alone here, while Unity scales a circle by the
            // larger of the x and y scale.
            float r = bounds.extents.x;
            Vector2 m = origin - center;
            normal = -dir;
            float c = Vector2.Dot(m, m) - r * r;
            if (c <= 0) return 0;
            float b = Vector2.Dot(m, dir);
            float disc = b * b - c;
            if (b > 0 || disc < 0) return -1;
            float t = -b - (float)Math.Sqrt(disc);
            normal = (origin + dir * t - center).normalized;
            return t;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>
        /// Mass is ignored here, as if it were 1, while Unity divides the force by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force * Engine.FixedStep; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 point, normal;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> LiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is Collider2D col && col.Live) list.Add(col);
                }
            }
            return list;
        }

        /// <summary>The nearest hit among the live colliders whose layer is in the mask.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var best = new RaycastHit2D();
            foreach (Collider2D col in LiveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                float t = col.Cast(origin, dir, out Vector2 normal);
                if (t < 0 || t > distance || (best.collider != null && t >= best.distance)) continue;
                best = new RaycastHit2D { collider = col, distance = t, point = origin + dir * t, normal = normal };
            }
            return best;
        }

        // After each fixed step: a pair of overlapping colliders, one a trigger, that did not overlap before.
        internal static void FindTriggers()
        {
            List<Collider2D> live = LiveColliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // No Rigidbody2D is needed here for a trigger message, unlike Unity, and no
                    // stay or exit message is sent.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Engine.SendTrigger(a.gameObject, b);
                    Engine.SendTrigger(b.gameObject, a);
                }
            }
            touching = now;
        }

        internal static void Reset() { touching.Clear(); }
    }
}
