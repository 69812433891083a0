// Stand-in for Unity's 2D picking: UnityEngine.Physics2D.RaycastAll, Collider2D, BoxCollider2D and
// RaycastHit2D (engine not available here). Only axis-aligned boxes exist: a box is centred on the
// collider's transform position + offset * scale, of size * |scale| (rotation not applied).
// Colliders count while enabled on objects active in the hierarchy. A ray of zero direction hits
// every box holding its origin, in the order the colliders were made; otherwise hits come nearest
// first.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal virtual bool Box(out Vector2 min, out Vector2 max) { min = max = Vector2.zero; return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override bool Box(out Vector2 min, out Vector2 max)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            Vector2 center = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            Vector2 half = new Vector2(Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f);
            min = center - half;
            max = center + half;
            return true;
        }
    }

    public struct RaycastHit2D
    {
        internal float distance;
        public Collider2D collider { get; internal set; }
        public Transform transform => collider is null ? null : collider.transform;
    }

    public static class Physics2D
    {
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            var hits = new List<RaycastHit2D>();
            bool point = direction.x == 0 && direction.y == 0;
            Vector2 dir = point ? Vector2.zero : direction.normalized;
            foreach (Collider2D c in Engine.SceneObjects<Collider2D>(false))
            {
                if (!c.enabled || !c.Box(out Vector2 min, out Vector2 max)) continue;
                float t0 = 0f, t1 = point ? 0f : distance;
                if (Slab(origin.x, dir.x, min.x, max.x, ref t0, ref t1) && Slab(origin.y, dir.y, min.y, max.y, ref t0, ref t1))
                    hits.Add(new RaycastHit2D { collider = c, distance = t0 });
            }
            return point ? hits.ToArray() : hits.OrderBy(h => h.distance).ToArray();
        }

        // Narrows [t0, t1] to where o + d * t lies within [min, max] on one axis.
        private static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (d == 0) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            if (a > b) { float s = a; a = b; b = s; }
            if (a > t0) t0 = a;
            if (b < t1) t1 = b;
            return t0 <= t1;
        }
    }
}
