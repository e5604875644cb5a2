// Stand-in for Unity's 2D physics: bodies moved each fixed step by their velocity, forces and
// drag; circle colliders; overlapping pairs found each step and reported with OnTriggerEnter2D,
// OnTriggerStay2D, OnTriggerExit2D and OnCollisionStay2D as Unity reports them. No contact response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float drag;
        private Vector2 force;

        /// <summary>
        /// The mode is ignored, and the force waits in the buffer for the next Step. Unity also
        /// offers Impulse, which changes velocity at once.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            this.force += force;
        }

        /// <summary>
        /// No gravity is applied and angularVelocity never turns the transform. Unity's Rigidbody2D
        /// applies gravity by default (gravityScale 1) and integrates rotation.
        /// </summary>
        internal void Step(float dt)
        {
            velocity += force / mass * dt;
            force = Vector2.zero;
            velocity *= 1 / (1 + drag * dt);
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        internal virtual float WorldRadius => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }
    }

    public class Collision2D
    {
        /// <summary>The other collider.</summary>
        public Collider2D collider { get; internal set; }
        /// <summary>The other's rigidbody object, else its collider's object.</summary>
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics2D
    {
        private struct Contact
        {
            public Collider2D A, B;
            public int GenerationA, GenerationB;
        }

        private static Dictionary<(Collider2D, Collider2D), Contact> contacts = new Dictionary<(Collider2D, Collider2D), Contact>();

        internal static void Clear() => contacts = new Dictionary<(Collider2D, Collider2D), Contact>();

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.SceneObjects().Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb != null))
            {
                rb.Step(dt);
            }

            var colliders = Engine.SceneBehaviours().OfType<Collider2D>().Where(c => c.live)
                .Select(c => (collider: c, body: c.attachedRigidbody, center: (Vector2)c.transform.TransformPoint(c.offset), radius: c.WorldRadius))
                .OrderBy(c => c.center.x - c.radius).ToList();
            var current = new Dictionary<(Collider2D, Collider2D), Contact>();
            for (int i = 0; i < colliders.Count; i++)
            {
                var a = colliders[i];
                for (int j = i + 1; j < colliders.Count && colliders[j].center.x - colliders[j].radius <= a.center.x + a.radius; j++)
                {
                    var b = colliders[j];
                    if ((a.body == null && b.body == null) || (a.body != null && a.body == b.body))
                    {
                        continue;
                    }
                    var reach = a.radius + b.radius;
                    if ((a.center - b.center).sqrMagnitude < reach * reach)
                    {
                        var key = a.collider.GetInstanceID() < b.collider.GetInstanceID() ? (a.collider, b.collider) : (b.collider, a.collider);
                        current[key] = new Contact { A = key.Item1, B = key.Item2, GenerationA = key.Item1.generation, GenerationB = key.Item2.generation };
                    }
                }
            }

            var previous = contacts;
            contacts = current;
            foreach (var pair in previous)
            {
                if (!current.TryGetValue(pair.Key, out var now) || now.GenerationA != pair.Value.GenerationA || now.GenerationB != pair.Value.GenerationB)
                {
                    Report(pair.Value, "Exit");
                }
            }
            foreach (var pair in current)
            {
                if (!previous.TryGetValue(pair.Key, out var before) || before.GenerationA != pair.Value.GenerationA || before.GenerationB != pair.Value.GenerationB)
                {
                    Report(pair.Value, "Enter");
                }
                Report(pair.Value, "Stay");
            }
        }

        private static void Report(Contact contact, string phase)
        {
            var trigger = contact.A.isTrigger || contact.B.isTrigger;
            // Non-trigger contacts report only OnCollisionStay2D here; Unity also sends
            // OnCollisionEnter2D and OnCollisionExit2D.
            if (!trigger && phase != "Stay")
            {
                return;
            }
            Tell(contact.A, contact.B, trigger, phase);
            Tell(contact.B, contact.A, trigger, phase);
        }

        /// <summary>Tells the collider's object, and its rigidbody's object where that is another.</summary>
        private static void Tell(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            var body = self.attachedRigidbody;
            var targets = body != null && body.gameObject != self.gameObject
                ? new[] { self.gameObject, body.gameObject }
                : new[] { self.gameObject };
            foreach (var target in targets)
            {
                if (target.destroyed || !target.activeInHierarchy)
                {
                    continue;
                }
                if (trigger)
                {
                    Engine.Send(target, "OnTrigger" + phase + "2D", other);
                }
                else
                {
                    var otherBody = other.attachedRigidbody;
                    Engine.Send(target, "OnCollisionStay2D",
                        new Collision2D { collider = other, gameObject = otherBody != null ? otherBody.gameObject : other.gameObject });
                }
            }
        }
    }
}
