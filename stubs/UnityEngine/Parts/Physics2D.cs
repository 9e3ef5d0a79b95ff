// Stand-in for the Unity engine: 2D physics (bodies, colliders, collisions, queries); bodies hold their values, queries find nothing.

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        // Nothing collides here, so there is no contact to ignore.
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true) { }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return default(RaycastHit2D); }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return new RaycastHit2D[0]; }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return new Collider2D[0]; }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) { return new Collider2D[0]; }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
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

    public class Collider2D : Behaviour { }

    public class Effector2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public class PolygonCollider2D : Collider2D { }

    // The 3D collision, named by a message signature only.
    public class Collision { }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
    }
}
