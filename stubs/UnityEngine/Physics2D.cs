// Stand-in for Unity's 2D picking: UnityEngine.Physics2D.RaycastAll, Collider2D, BoxCollider2D and
// RaycastHit2D (engine not available here). The game casts rays of zero direction only: a hit is
// every enabled box, on an object active in the hierarchy, holding the point, in the order the
// colliders were made. A box is centred on its transform's position, of size * |scale| (rotation
// not applied).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal bool Holds(Vector2 point)
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            float halfX = Mathf.Abs(size.x * s.x) / 2f, halfY = Mathf.Abs(size.y * s.y) / 2f;
            return point.x >= p.x - halfX && point.x <= p.x + halfX && point.y >= p.y - halfY && point.y <= p.y + halfY;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider is null ? null : collider.transform;
    }

    public static class Physics2D
    {
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            var hits = new List<RaycastHit2D>();
            foreach (BoxCollider2D c in Engine.SceneObjects<BoxCollider2D>(false))
                if (c.enabled && c.Holds(origin)) hits.Add(new RaycastHit2D { collider = c });
            return hits.ToArray();
        }
    }
}
