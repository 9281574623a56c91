// A plain stand-in for the Unity engine: bodies, circle colliders and one 2D physics step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        private bool moving;
        private Vector2 target;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public float rotation
        {
            get { return transform.rotation.eulerAngles.z; }
            set { transform.rotation = Quaternion.Euler(new Vector3(0, 0, value)); }
        }

        public void MovePosition(Vector2 position)
        {
            moving = true;
            target = position;
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity = velocity + force * (1 / mass);
        }

        internal void Step()
        {
            // No gravity or drag acts here, unlike a dynamic Unity body, which falls under the
            // default gravity.
            position = moving ? target : position + velocity * Time.fixedDeltaTime;
            moving = false;
        }
    }

    /// <summary>
    /// A circle.
    /// </summary>
    public class Collider2D : Component
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Collider2D collider;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        internal static void Step()
        {
            List<GameObject> active = Engine.objects.Where(o => o.activeInHierarchy).ToList();
            foreach (Rigidbody2D body in active.Select(o => o.GetComponent<Rigidbody2D>()).Where(body => body != null))
            {
                body.Step();
            }
            List<Collider2D> colliders = active.Select(o => o.GetComponent<Collider2D>()).Where(collider => collider != null).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    float reach = a.radius + b.radius;
                    // Overlap only raises OnCollisionEnter2D on both objects; bodies are never
                    // pushed apart as Unity's solver would push them, so they pass through each
                    // other.
                    if (ignored.Contains((a, b)) || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) || d.x * d.x + d.y * d.y >= reach * reach)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, collider = b });
                        Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, collider = a });
                    }
                }
            }
            touching = now;
        }
    }
}
