// Stand-in for the Unity engine (UnityEngine colliders, rigidbodies, RaycastHit(2D), Physics, Physics2D):
// colliders keep their shapes and report their world bounds; rays hit the shapes (a 3D shape as its local box,
// a 2D shape flat in x/y) of active, enabled colliders; there is no simulation: no collision message is sent, only
// OnTriggerEnter to a 3D trigger when its world box comes to overlap another collider's (once a frame).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }

        // World-space box around the shape's local box.
        public Bounds bounds { get { return LocalBounds().ToWorld(transform); } }

        // The ray against the shape's local box, in the collider's own space.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!enabled || transform == null || !gameObject.activeInHierarchy) return false;
            Bounds b = LocalBounds();
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformVector(ray.direction);
            float near;
            if (!Physics.Slab(o, d, b.min, b.max, out near)) return false;
            Vector3 point = transform.TransformPoint(o + d * near);
            float distance = Vector3.Distance(ray.origin, point);
            if (distance > maxDistance) return false;
            hitInfo = new RaycastHit { point = point, distance = distance, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds() { return new Bounds(center, size); }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        // 0 = X, 1 = Y, 2 = Z
        public int direction { get; set; } = 1;
        internal override Bounds LocalBounds()
        {
            Vector3 size = Vector3.one * radius * 2f;
            size[direction] = Mathf.Max(height, radius * 2f);
            return new Bounds(center, size);
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        internal override Bounds LocalBounds() { return sharedMesh != null ? sharedMesh.bounds : base.LocalBounds(); }
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public Vector3 centerOfMass { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual Bounds LocalBounds() { return new Bounds(offset, Vector3.zero); }

        // Whether the shape holds a local point (x/y).
        internal virtual bool HoldsLocal(Vector2 p)
        {
            Bounds b = LocalBounds();
            return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
        }

        public bool OverlapPoint(Vector2 point)
        {
            return enabled && transform != null && gameObject.activeInHierarchy && HoldsLocal(transform.InverseTransformPoint(point));
        }

        // World-space box around the shape's local box, flat at the object's depth.
        public Bounds bounds
        {
            get
            {
                Bounds world = LocalBounds().ToWorld(transform);
                if (transform == null) return world;
                Vector3 wc = world.center, we = world.extents;
                world.center = new Vector3(wc.x, wc.y, transform.position.z);
                world.extents = new Vector3(we.x, we.y, 0f);
                return world;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Bounds LocalBounds() { return new Bounds(offset, size); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBounds() { return new Bounds(offset, new Vector3(radius * 2f, radius * 2f, 0f)); }
        internal override bool HoldsLocal(Vector2 p) { return (p - offset).sqrMagnitude <= radius * radius; }
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[][] m_Paths = { new Vector2[0] };

        public Vector2[] points { get { return (Vector2[])m_Paths[0].Clone(); } set { m_Paths[0] = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }

        internal override Bounds LocalBounds()
        {
            bool any = false;
            Bounds b = new Bounds();
            foreach (Vector2[] path in m_Paths)
                foreach (Vector2 p in path)
                {
                    Vector3 q = p + offset;
                    if (!any) { b = new Bounds(q, Vector3.zero); any = true; }
                    else b.Encapsulate(q);
                }
            return any ? b : base.LocalBounds();
        }

        // Even-odd rule over every path.
        internal override bool HoldsLocal(Vector2 p)
        {
            bool inside = false;
            foreach (Vector2[] path in m_Paths)
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 a = path[i] + offset, c = path[j] + offset;
                    if ((a.y > p.y) != (c.y > p.y) && p.x < (c.x - a.x) * (p.y - a.y) / (c.y - a.y) + a.x) inside = !inside;
                }
            return inside;
        }
    }

    public class Physics
    {
        // Where the line o + d*t (t >= 0) enters the box min..max.
        internal static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float near)
        {
            near = 0f;
            float far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t0 = (min[i] - o[i]) / d[i], t1 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t0, t1));
                far = Math.Min(far, Math.Max(t0, t1));
                if (near > far) return false;
            }
            return true;
        }

        static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();

        // Each frame: a trigger whose box has come to overlap another active collider's gets OnTriggerEnter(other).
        internal static void SendTriggers()
        {
            Collider[] all = Object.FindObjectsOfType<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider t in all)
            {
                if (!t.isTrigger || !t.enabled || !t.gameObject.activeInHierarchy) continue;
                foreach (Collider c in all)
                    if (c != t && c.enabled && c.gameObject.activeInHierarchy && t.bounds.Intersects(c.bounds))
                        now.Add((t, c));
            }
            foreach ((Collider t, Collider c) in now)
                if (!s_Touching.Contains((t, c)) && t != null && t.gameObject.activeInHierarchy)
                    t.gameObject.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
            s_Touching = now;
        }

        // Every collider the ray meets, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                RaycastHit hit;
                // A collider whose box holds the ray's origin gives near 0 in Slab, so it is hit
                // at the origin at distance 0. Unity's Physics raycasts do not report colliders
                // that the ray starts inside.
                if (c.Raycast(ray, out hit, float.PositiveInfinity)) hits.Add(hit);
            }
            // Unity leaves the order of RaycastAll results undefined; here they are always sorted
            // by distance.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
        // The ray against each shape grown by the radius.
        public static RaycastHit[] SphereCastAll(Ray ray, float radius)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                Bounds b = c.bounds;
                Vector3 r = Vector3.one * radius;
                float d;
                // The point and distance are where the ray enters the box grown by the radius. In
                // Unity they are the sphere's contact on the collider's surface and the length of
                // the sweep.
                if (Slab(ray.origin, ray.direction, b.min - r, b.max + r, out d)) hits.Add(new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }

    public class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity); }

        // The first 2D shape along the ray from origin (a shape holding the origin is hit at once).
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Collider2D[] all = Object.FindObjectsOfType<Collider2D>();
            foreach (Collider2D c in all)
                if (c.OverlapPoint(origin)) return new RaycastHit2D { collider = c };
            if (direction.sqrMagnitude < 1e-12f) return new RaycastHit2D();
            Collider2D best = null;
            float bestD = distance;
            foreach (Collider2D c in all)
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                Bounds b = c.bounds;
                float d;
                // The ray is tested against each collider's world box, so a circle or polygon is
                // hit where its box begins. Unity tests the shape itself, although OverlapPoint
                // above does use the true shape.
                if (Physics.Slab(new Vector3(origin.x, origin.y, 0f), new Vector3(direction.x, direction.y, 0f).normalized, new Vector3(b.min.x, b.min.y, -1f), new Vector3(b.max.x, b.max.y, 1f), out d) && d <= bestD) { best = c; bestD = d; }
            }
            return new RaycastHit2D { collider = best };
        }
    }
}
