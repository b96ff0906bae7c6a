// A plain stand-in for the Unity engine (see README.md): simple 2D physics with axis-aligned boxes.
// Bodies fall, slide and rest on colliders that have no Rigidbody2D; every other overlap only
// sends its messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        /// <summary>For the host: linear drag, as the Inspector sets it.</summary>
        public float drag;
        internal Vector2 force;
        internal float torque;

        /// <summary>Applied at the next physics step as force x fixed step / mass.</summary>
        public void AddForce(Vector2 force) => this.force += force;
        public void AddTorque(float torque) => this.torque += torque;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The nearest Rigidbody2D on this object or above it.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal abstract (Vector2 min, Vector2 max) Box();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        /// <summary>
        /// The box stays axis-aligned and ignores the transform's rotation and scale; only the
        /// offset is turned, through TransformPoint. In Unity a BoxCollider2D turns and scales with
        /// its transform.
        /// </summary>
        internal override (Vector2 min, Vector2 max) Box()
        {
            Vector2 centre = transform.TransformPoint(offset);
            var half = new Vector2(Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f);
            return (centre - half, centre + half);
        }
    }

    public class Collision2D
    {
        /// <summary>The other collider.</summary>
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        /// <summary>Null when nothing was hit.</summary>
        public Collider2D collider;
        public float distance;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        const float friction = 0.4f;
        const float skin = 1e-4f;
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The nearest collider the ray meets within distance; one it starts inside is met at 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            Vector2 d = direction / length;
            // With no hit, distance stays float.MaxValue, where Unity returns an empty hit whose
            // distance is 0.
            var best = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in Colliders())
            {
                (Vector2 min, Vector2 max) = c.Box();
                float enter = 0f, exit = distance;
                if (Slab(origin.x, d.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, d.y, min.y, max.y, ref enter, ref exit) && enter < best.distance)
                {
                    best = new RaycastHit2D { collider = c, distance = enter };
                }
            }
            return best;
        }

        static bool Slab(float o, float d, float min, float max, ref float enter, ref float exit)
        {
            if (Math.Abs(d) < 1e-9f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return enter <= exit;
        }

        static List<Collider2D> Colliders() => Engine.Components<Collider2D>().Where(c => c.enabled).ToList();

        static bool Overlap(Collider2D a, Collider2D b)
        {
            (Vector2 amin, Vector2 amax) = a.Box();
            (Vector2 bmin, Vector2 bmax) = b.Box();
            return amax.x > bmin.x + skin && amin.x < bmax.x - skin && amax.y > bmin.y + skin && amin.y < bmax.y - skin;
        }

        /// <summary>Moves every body one step, x then y, pushing it out of the solid colliders that have
        /// no body; then sends Enter messages for the contacts and overlaps that are new.</summary>
        internal static void Step(float dt)
        {
            List<Collider2D> all = Colliders();
            var bodyOf = all.ToDictionary(c => c, c => c.attachedRigidbody);
            // Only colliders without a Rigidbody2D stop a body. Two bodies pass through each other
            // and only exchange messages, unlike Unity, where dynamic bodies collide.
            List<Collider2D> solids = all.Where(c => !c.isTrigger && bodyOf[c] == null).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in Engine.Components<Rigidbody2D>())
            {
                body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
                body.velocity *= 1f / (1f + dt * body.drag);
                // Torque builds angular velocity, but the step never turns the transform, unlike
                // Unity, which rotates the body.
                body.angularVelocity += body.torque / body.mass * dt;
                body.force = new Vector2(0f, 0f);
                body.torque = 0f;
                List<Collider2D> own = all.Where(c => !c.isTrigger && bodyOf[c] == body).ToList();
                Transform t = body.transform;
                // An overlap the body starts in is left to the y pass, which lifts it out.
                var before = own.SelectMany(a => solids.Select(s => (a, s))).Where(p => Overlap(p.a, p.s)).ToList();
                t.position += new Vector3(body.velocity.x * dt, 0f, 0f);
                foreach (var (a, s) in own.SelectMany(a => solids.Select(s => (a, s))).Where(p => Overlap(p.a, p.s)).Except(before))
                {
                    (Vector2 amin, Vector2 amax) = a.Box();
                    (Vector2 smin, Vector2 smax) = s.Box();
                    float right = smax.x - amin.x, left = smin.x - amax.x;
                    t.position += new Vector3(body.velocity.x < 0f || (body.velocity.x == 0f && right < -left) ? right : left, 0f, 0f);
                    body.velocity.x = 0f;
                    now.Add(Key(a, s));
                }
                t.position += new Vector3(0f, body.velocity.y * dt, 0f);
                foreach (var (a, s) in own.SelectMany(a => solids.Select(s => (a, s))).Where(p => Overlap(p.a, p.s)))
                {
                    (Vector2 amin, Vector2 amax) = a.Box();
                    (Vector2 smin, Vector2 smax) = s.Box();
                    float up = smax.y - amin.y, down = smin.y - amax.y;
                    bool landing = body.velocity.y < 0f || (body.velocity.y == 0f && up < -down);
                    t.position += new Vector3(0f, landing ? up : down, 0f);
                    if (landing)
                    {
                        // Friction: the ground takes off up to 0.4 of the normal impulse from x.
                        float grip = Math.Min(Math.Abs(body.velocity.x), friction * Math.Abs(body.velocity.y));
                        body.velocity.x -= Math.Sign(body.velocity.x) * grip;
                    }
                    body.velocity.y = 0f;
                    now.Add(Key(a, s));
                }
            }
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    bool solidPair = !a.isTrigger && !b.isTrigger;
                    if (bodyOf[a] != bodyOf[b] && (bodyOf[a] != null || bodyOf[b] != null) && !(solidPair && (bodyOf[a] == null || bodyOf[b] == null)) && Overlap(a, b))
                    {
                        now.Add(Key(a, b));
                    }
                }
            }
            // Only Enter messages go out. A pair still touching stays in contacts with no message,
            // and a pair that parts is dropped silently, while Unity also sends Stay and Exit
            // messages.
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToList())
            {
                bool trigger = a.isTrigger || b.isTrigger;
                Notify(a, bodyOf[a], b, trigger);
                Notify(b, bodyOf[b], a, trigger);
            }
            contacts = now;
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b) => a.id < b.id ? (a, b) : (b, a);

        /// <summary>The collider's object and the object holding its body hear of the other collider.</summary>
        static void Notify(Collider2D self, Rigidbody2D body, Collider2D other, bool trigger)
        {
            if (self.destroyed || other.destroyed)
            {
                return;
            }
            var targets = new List<GameObject> { self.gameObject };
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject target in targets)
            {
                foreach (Component script in target.components.OfType<MonoBehaviour>().ToList())
                {
                    Engine.Send(script, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)other : new Collision2D { collider = other });
                }
            }
        }
    }
}
