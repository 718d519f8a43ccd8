// Stand-in of the Unity engine's 2D physics, not the engine itself: bodies fall and move by their
// velocity, stop on solid colliders of objects that have no body, and overlapping colliders send
// the contact messages. Boxes only, no rotation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);
    }

    public class BoxCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Engine.All<Collider2D>().FirstOrDefault(c =>
            {
                Vector3 d = c.transform.position - point;
                float dx = Math.Max(Math.Abs(d.x) - c.size.x / 2, 0), dy = Math.Max(Math.Abs(d.y) - c.size.y / 2, 0);
                return c.enabled && (layerMask >> c.gameObject.layer & 1) == 1 && dx * dx + dy * dy <= radius * radius;
            });

        // margin > 0 counts boxes that only touch; margin < 0 needs them to sink into each other.
        static bool Overlap(Collider2D a, Collider2D b, float margin)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) < (a.size.x + b.size.x) / 2 + margin && Math.Abs(d.y) < (a.size.y + b.size.y) / 2 + margin;
        }

        static bool Under(Transform a, Transform b) => a != null && (a == b || Under(a.parent, b));

        internal static void Step(float deltaTime)
        {
            var colliders = Engine.All<Collider2D>().Where(c => c.enabled).ToList();
            foreach (var body in Engine.All<Rigidbody2D>())
            {
                // Physics steps once per Engine.Frame with that frame's deltaTime, unlike Unity,
                // which by default simulates 2D physics on its own fixed timestep.
                body.velocity.y -= 9.81f * body.gravityScale * deltaTime;
                body.transform.position += new Vector3(body.velocity.x * deltaTime, body.velocity.y * deltaTime);
                Resolve(body, colliders);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            // Contacts are reported for any overlapping pair, including two colliders with no
            // Rigidbody2D such as the ground and the lift. Unity reports contacts only where a
            // Rigidbody2D takes part.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (!Under(colliders[i].transform, colliders[j].transform) && !Under(colliders[j].transform, colliders[i].transform)
                        && Overlap(colliders[i], colliders[j], 0.001f))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now.Except(touching).ToList()) Tell(pair, "Enter");
            foreach (var pair in touching.Except(now).ToList()) Tell(pair, "Exit");
            touching = now;
        }

        // Sets the body back out of the solid boxes it sank into, along the shallower side, and
        // takes away its velocity toward them.
        static void Resolve(Rigidbody2D body, List<Collider2D> colliders)
        {
            var box = body.GetComponent<Collider2D>();
            if (!box || !box.enabled || box.isTrigger) return;
            foreach (var wall in colliders.Where(c => !c.isTrigger && !c.GetComponent<Rigidbody2D>() && Overlap(box, c, -0.001f)))
            {
                Vector3 p = body.transform.position, w = wall.transform.position, d = p - w;
                Vector2 reach = new Vector2((box.size.x + wall.size.x) / 2, (box.size.y + wall.size.y) / 2);
                Vector2 side = new Vector2(d.x < 0 ? -1 : 1, d.y < 0 ? -1 : 1);
                if (reach.x - Math.Abs(d.x) < reach.y - Math.Abs(d.y))
                {
                    p.x = w.x + side.x * reach.x;
                    if (body.velocity.x * side.x < 0) body.velocity.x = 0;
                }
                else
                {
                    p.y = w.y + side.y * reach.y;
                    if (body.velocity.y * side.y < 0) body.velocity.y = 0;
                }
                body.transform.position = p;
            }
        }

        static void Tell((Collider2D a, Collider2D b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            Send(pair.a, pair.b);
            Send(pair.b, pair.a);

            void Send(Collider2D to, Collider2D other)
            {
                if (!to.gameObject) return;
                foreach (var m in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                    m.Send(trigger ? $"OnTrigger{phase}2D" : $"OnCollision{phase}2D", trigger ? other : new Collision2D { gameObject = other.gameObject });
            }
        }
    }
}
