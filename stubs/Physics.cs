// Stand-in for the Unity engine's 2D physics (not to be had here): plain circles and axis-aligned
// boxes that report when they begin to touch. Nothing is pushed apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Component
    {
        public bool isTrigger;
        internal Vector2 center => transform.position;

        // The point of this shape nearest to the given one; the point itself when it lies inside.
        internal abstract Vector2 Closest(Vector2 point);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Closest(Vector2 point)
        {
            Vector2 offset = point - center;
            return offset.magnitude <= radius ? point : center + offset.normalized * radius;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 Closest(Vector2 point) => new Vector2(
            Math.Clamp(point.x, center.x - size.x / 2, center.x + size.x / 2),
            Math.Clamp(point.y, center.y - size.y / 2, center.y + size.y / 2));
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.Live().SelectMany(g => g.components).OfType<Collider2D>().ToList();

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (b is CircleCollider2D circle) return (a.Closest(circle.center) - circle.center).magnitude < circle.radius;
            if (a is CircleCollider2D) return Overlap(b, a);
            BoxCollider2D p = (BoxCollider2D)a, q = (BoxCollider2D)b;
            // Boxes here are tested unrotated and at their own size, ignoring the object's scale,
            // whereas Unity's 2D box and circle colliders follow the transform's rotation and
            // scale.
            return Math.Abs(p.center.x - q.center.x) < (p.size.x + q.size.x) / 2 && Math.Abs(p.center.y - q.center.y) < (p.size.y + q.size.y) / 2;
        }

        // Points from b toward a.
        static Vector2 Normal(Collider2D a, Collider2D b)
        {
            if (a is BoxCollider2D && b is CircleCollider2D) return -Normal(b, a);
            Vector2 normal = a.center - b.Closest(a.center);
            return (normal.magnitude > 1e-5f ? normal : a.center - b.center).normalized;
        }

        // Each pair that begins to overlap: triggers when either is one, else a collision to both.
        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (Overlap(colliders[i], colliders[j])) now.Add((colliders[i], colliders[j]));
            foreach ((Collider2D a, Collider2D b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                // Messages go out here without any Rigidbody2D; Unity sends collision and trigger
                // messages only when at least one of the pair has a Rigidbody2D.
                if (!a || !b || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Vector2 normal = Normal(a, b);
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", Contact(b, normal));
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", Contact(a, -normal));
                }
            }
            touching = now;
        }

        static Collision2D Contact(Collider2D other, Vector2 normal) =>
            new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } };
    }
}
