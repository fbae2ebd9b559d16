// A plain stand-in for Unity's 2D physics, not the real one: each collider is a box of its size
// around its object's world position; bodies fall under gravity and a solid body stops on a solid
// collider below it. The contact messages go to both objects each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>
    /// Here a polygon collider is the same sized box as BoxCollider2D; Unity's PolygonCollider2D
    /// takes its shape from points and has no size.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public bool isKinematic;
        public Vector2 velocity;
    }

    /// <summary>
    /// An empty joint that links nothing here, unlike Unity's HingeJoint2D.
    /// </summary>
    public class HingeJoint2D : Behaviour { }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Clear()
        {
            contacts.Clear();
            gravity = new Vector2(0, -9.81f);
        }

        internal static void Step(List<GameObject> live)
        {
            var colliders = live.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            foreach (var body in live.SelectMany(o => o.components.OfType<Rigidbody2D>()).Where(b => !b.isKinematic).ToList())
                Fall(body, colliders);

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now)
                Contact(pair, contacts.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList())
                Contact(pair, "Exit");
            contacts = now;
        }

        static void Fall(Rigidbody2D body, List<Collider2D> colliders)
        {
            body.velocity += gravity * (body.gravityScale * Time.deltaTime);
            var from = body.transform.position;
            var to = from + (Vector3)(body.velocity * Time.deltaTime);
            var self = body.GetComponent<Collider2D>();
            if (self != null && !self.isTrigger && body.velocity.y < 0)
            {
                float half = self.size.y / 2;
                foreach (var other in colliders)
                {
                    if (other.isTrigger || other.gameObject == body.gameObject) continue;
                    var p = other.transform.position;
                    float top = p.y + other.size.y / 2;
                    if (Math.Abs(p.x - to.x) < (self.size.x + other.size.x) / 2 && top <= from.y - half + 0.01f && top > to.y - half)
                    {
                        to.y = top + half;
                        body.velocity = new Vector2(body.velocity.x, 0);
                    }
                }
            }
            body.transform.position = to;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            var d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) < (a.size.x + b.size.x) / 2 - 0.01f && Math.Abs(d.y) < (a.size.y + b.size.y) / 2 - 0.01f;
        }

        // Trigger messages when either collider is a trigger, collision messages otherwise.
        static void Contact((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            Send(pair.a.gameObject, message, trigger ? pair.b : new Collision2D { collider = pair.b });
            Send(pair.b.gameObject, message, trigger ? pair.a : new Collision2D { collider = pair.a });
        }

        static void Send(GameObject go, string message, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                Engine.Send(b, message, arg);
        }
    }
}
