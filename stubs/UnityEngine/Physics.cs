// Stand-in for the Unity engine's 2D physics: upright boxes, gravity, landing on top of solid boxes,
// and the enter/exit messages of boxes that start or stop touching. Nothing else (no pushing, no friction).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;

        /// <summary>
        /// This treats mass as 1 and applies the force at once as one 0.02 second step; Unity's
        /// default Force mode divides by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force * 0.02f;
    }

    /// <summary>
    /// Here this is a concrete box with its own size; in Unity Collider2D is abstract, size belongs
    /// to BoxCollider2D, and Collider2D itself cannot be added as a component.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool Holds(Vector2 point, Vector2 margin)
        {
            Vector2 d = point - (Vector2)transform.position;
            return Math.Abs(d.x) <= size.x / 2 + margin.x && Math.Abs(d.y) <= size.y / 2 + margin.y;
        }

        internal bool Touches(Collider2D other) => Holds(other.transform.position, other.size * 0.5f + new Vector2(0.01f, 0.01f));
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit2D
    {
        public Transform transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.transform != null;
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static List<Collider2D> Colliders() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).ToList();

        /// <summary>
        /// This has no distance limit and skips any collider that contains the origin; by default
        /// Unity also hits colliders that the ray starts inside.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            float nearest = float.MaxValue;
            var hit = new RaycastHit2D();
            foreach (var c in Colliders().Where(c => !c.Holds(origin, new Vector2())))
            {
                Vector2 min = (Vector2)c.transform.position - c.size * 0.5f, max = (Vector2)c.transform.position + c.size * 0.5f;
                float enter = 0, exit = float.MaxValue;
                if (Slab(origin.x, direction.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, direction.y, min.y, max.y, ref enter, ref exit) && enter < nearest)
                {
                    nearest = enter;
                    hit.transform = c.transform;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
        {
            if (direction == 0)
            {
                return origin >= min && origin <= max;
            }
            float a = (min - origin) / direction, b = (max - origin) / direction;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }

        internal static void Step(float dt)
        {
            var colliders = Colliders();
            var bodies = colliders.Select(c => c.GetComponent<Rigidbody2D>()).Where(b => b != null).Distinct().ToList();
            var withBody = bodies.Select(b => b.gameObject).ToHashSet();
            foreach (var body in bodies)
            {
                body.velocity.y += Gravity * body.gravityScale * dt;
                Transform t = body.transform;
                t.position += (Vector3)(body.velocity * dt);
                var box = body.GetComponent<Collider2D>();
                if (body.gravityScale == 0 || box.isTrigger || body.velocity.y > 0)
                {
                    continue;
                }
                float bottom = t.position.y - box.size.y / 2, before = bottom - body.velocity.y * dt;
                foreach (var floor in colliders.Where(c => !c.isTrigger && c.gameObject != body.gameObject))
                {
                    float top = floor.transform.position.y + floor.size.y / 2;
                    if (Math.Abs(t.position.x - floor.transform.position.x) < (box.size.x + floor.size.x) / 2 && bottom < top && before >= top - 0.01f)
                    {
                        t.position += new Vector3(0, top - bottom);
                        body.velocity.y = 0;
                        break;
                    }
                }
            }

            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && (withBody.Contains(a.gameObject) || withBody.Contains(b.gameObject)) && a.Touches(b))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in touching.Except(contacts))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                    Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                }
                else
                {
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            // OnCollisionExit2D is never sent here, while Unity sends it when solid colliders
            // part.
            foreach (var (a, b) in contacts.Except(touching).Where(p => p.Item1.isTrigger || p.Item2.isTrigger))
            {
                Engine.Send(a.gameObject, "OnTriggerExit2D", b);
                Engine.Send(b.gameObject, "OnTriggerExit2D", a);
            }
            contacts = touching;
        }

        internal static void Clear() => contacts.Clear();
    }
}
