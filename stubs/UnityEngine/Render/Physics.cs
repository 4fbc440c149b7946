// Stand-in for the Unity engine (UnityEngine colliders, rigidbodies, RaycastHit(2D), Physics, Physics2D):
// colliders keep their shapes and report their world bounds; there is no physics world, so
// queries hit nothing and no trigger or collision message is ever sent.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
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

        // No physics world: a collider is never hit.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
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
    }

    public class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
        public static RaycastHit[] SphereCastAll(Ray ray, float radius) { return new RaycastHit[0]; }
    }

    public class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return new RaycastHit2D(); }
    }
}
