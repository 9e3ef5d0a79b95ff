// Stand-in for the Unity engine: 2D physics (bodies, colliders, collisions, queries); bodies hold their values, queries answer from the colliders as boxes.

using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        // Nothing collides here, so there is no contact to ignore.
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true) { }

        // Every layer but "Ignore Raycast" (layer 2), as the engine's queries take by default.
        const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, float.PositiveInfinity);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        // Every box the ray crosses within the distance, nearest first; a ray that starts inside a box hits it at 0.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 d = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(DefaultRaycastLayers))
            {
                Vector2 min, max;
                c.Box(out min, out max);
                float near = 0f, far = distance;
                if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far))
                    hits.Add(new RaycastHit2D { collider = c, distance = near, point = origin + d * near });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // Narrows [near, far] to the part of the ray between the two sides of one axis; false when nothing is left.
        static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-6f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }

        // Every box that the circle touches, on the layers of the mask.
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                Vector2 min, max;
                c.Box(out min, out max);
                Vector2 nearest = new Vector2(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y));
                if ((nearest - point).sqrMagnitude <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            foreach (Object o in EngineLoop.FindAll(typeof(Collider2D), false))
            {
                Collider2D c = (Collider2D)o;
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
            }
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Collider2D collider { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void MovePosition(Vector2 position) { this.position = position; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            float m = mass > 0f ? mass : 1f;
            float k = mode == ForceMode2D.Impulse ? 1f / m : Time.fixedDeltaTime / m;
            velocity = new Vector2(velocity.x + force.x * k, velocity.y + force.y * k);
        }

        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force)
        {
            // The body turns only about z in 2D.
            double a = transform.eulerAngles.z * System.Math.PI / 180.0;
            float c = (float)System.Math.Cos(a), s = (float)System.Math.Sin(a);
            AddForce(new Vector2(relativeForce.x * c - relativeForce.y * s, relativeForce.x * s + relativeForce.y * c), mode);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        internal virtual Vector2 Size { get { return new Vector2(1f, 1f); } }

        // The collider's box in the world: its size and offset scaled by the transform, rotation ignored.
        internal void Box(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 scale = new Vector2(Math.Abs(s.x), Math.Abs(s.y));
            Vector2 half = new Vector2(Size.x * scale.x, Size.y * scale.y) / 2f;
            Vector2 center = (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y);
            min = center - half;
            max = center + half;
        }
    }

    public class Effector2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
        internal override Vector2 Size { get { return size; } }
    }

    public class PolygonCollider2D : Collider2D { }

    // The 3D collision, named by a message signature only.
    public class Collision { }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
    }
}
