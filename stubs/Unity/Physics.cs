// Stand-in for Unity's 2D physics (Rigidbody2D, Collision2D): bodies move by their velocity, slow
// down by their drag, and collide as circles (radius half the rect's width), both getting
// OnCollisionEnter2D. No gravity: the game's marbles roll on a table seen from above. Velocities
// are in world units of 100 UI units each (Unity's default pixels per unit).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Rigidbody2D : Component
    {
        private static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
        private const float PixelsPerUnit = 100f;
        private static bool s_Hooked;
        private readonly HashSet<Rigidbody2D> m_Touching = new HashSet<Rigidbody2D>();

        public float mass = 1f;
        public float drag = 1f;
        public Vector2 velocity { get; set; }

        public Rigidbody2D()
        {
            s_Bodies.Add(this);
            if (!s_Hooked)
            {
                s_Hooked = true;
                Engine.FixedFrame += Simulate;
            }
        }

        /// <summary>A force acts for one physics step (0.02 s).</summary>
        public void AddForce(Vector2 force)
        {
            velocity += force * (Time.fixedDeltaTime / Mathf.Max(mass, 1e-4f));
        }

        private float Radius
        {
            get
            {
                RectTransform rect = (RectTransform)transform;
                return Mathf.Abs(rect.sizeDelta.x * rect.lossyScale.x) / 2;
            }
        }

        private bool Live => !m_Destroyed && gameObject != null && !gameObject.m_Destroyed && gameObject.activeInHierarchy;

        private static void Simulate()
        {
            float dt = Time.deltaTime;
            s_Bodies.RemoveAll(b => b.m_Destroyed);
            if (dt <= 0)
            {
                return;
            }
            List<Rigidbody2D> bodies = s_Bodies.FindAll(b => b.Live);
            foreach (Rigidbody2D body in bodies)
            {
                body.transform.position = body.transform.position + (Vector3)(body.velocity * (dt * PixelsPerUnit));
                body.velocity *= Mathf.Max(0f, 1f - body.drag * dt);
                if (body.velocity.magnitude < 0.01f)
                {
                    body.velocity = Vector2.zero;
                }
            }
            for (int i = 0; i < bodies.Count; i++)
            {
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    Collide(bodies[i], bodies[j]);
                }
            }
        }

        /// <summary>Elastic collision of two circles along the line between their centres.</summary>
        private static void Collide(Rigidbody2D a, Rigidbody2D b)
        {
            Vector2 delta = b.transform.position - a.transform.position;
            float distance = delta.magnitude;
            float reach = a.Radius + b.Radius;
            if (distance >= reach || distance <= 0)
            {
                a.m_Touching.Remove(b);
                b.m_Touching.Remove(a);
                return;
            }
            Vector2 normal = delta / distance;
            float approach = Vector2.Dot(a.velocity - b.velocity, normal);
            if (approach > 0)
            {
                float impulse = 2 * approach / (a.mass + b.mass);
                a.velocity -= normal * (impulse * b.mass);
                b.velocity += normal * (impulse * a.mass);
            }
            float push = (reach - distance) / 2;
            a.transform.position = a.transform.position - (Vector3)(normal * push);
            b.transform.position = b.transform.position + (Vector3)(normal * push);
            if (a.m_Touching.Add(b) && b.m_Touching.Add(a))
            {
                Engine.CollisionEnter(a, new Collision2D { gameObject = b.gameObject });
                Engine.CollisionEnter(b, new Collision2D { gameObject = a.gameObject });
            }
        }
    }
}
