// Plain stand-in for the Unity engine (not Unity): 2D physics with axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        internal Vector2 extent = Vector2.one;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();

        // A collider on a body that is not simulated takes no part.
        internal bool Live => isActiveAndEnabled && attachedRigidbody is not { simulated: false };

        internal (Vector2 min, Vector2 max) Box
        {
            get
            {
                Vector3 scale = transform.lossyScale, centre = transform.position;
                Vector2 half = new(Math.Abs(scale.x * extent.x) / 2, Math.Abs(scale.y * extent.y) / 2);
                return (new Vector2(centre.x - half.x, centre.y - half.y), new Vector2(centre.x + half.x, centre.y + half.y));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get => extent; set => extent = value; }
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force;
            else this.force += force;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        private static readonly Vector2 gravity = new(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new();

        private static List<Collider2D> Colliders() => Engine.Live<Collider2D>().Where(c => c.Live).ToList();

        /// <summary>The nearest box on the layers; a ray that starts inside a box hits it at 0, triggers included.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = default;
            foreach (var c in Colliders())
            {
                if ((layerMask >> c.gameObject.layer & 1) == 0) continue;
                var (min, max) = c.Box;
                float near = 0, far = distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref near, ref far) || !Slab(origin.y, d.y, min.y, max.y, ref near, ref far)) continue;
                if (best.collider == null || near < best.distance) best = new RaycastHit2D { collider = c, distance = near, point = origin + d * near };
            }
            return best;
        }

        private static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
        {
            if (d == 0) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }

        /// <summary>One fixed step: simulated bodies fall, move and are pushed out of the solid boxes that have
        /// no body; then overlapping pairs get their trigger or collision messages.</summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            var colliders = Colliders();
            var walls = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            foreach (var body in Engine.Live<Rigidbody2D>().Where(b => b.simulated))
            {
                body.velocity += (gravity + body.force) * dt;
                body.force = default;
                body.transform.position += (Vector3)(body.velocity * dt);
                foreach (var mine in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
                    foreach (var wall in walls) PushOut(body, mine, wall);
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
                    var (amin, amax) = a.Box;
                    var (bmin, bmax) = b.Box;
                    if (amin.x >= bmax.x || bmin.x >= amax.x || amin.y >= bmax.y || bmin.y >= amax.y) continue;
                    now.Add((a, b));
                    bool fresh = !contacts.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = fresh ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        Engine.SendAll(a.gameObject, message, b);
                        Engine.SendAll(b.gameObject, message, a);
                    }
                    else if (fresh)
                    {
                        Engine.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Engine.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            contacts = now;
        }

        private static void PushOut(Rigidbody2D body, Collider2D mine, Collider2D wall)
        {
            var (amin, amax) = mine.Box;
            var (bmin, bmax) = wall.Box;
            float left = amax.x - bmin.x, right = bmax.x - amin.x, down = amax.y - bmin.y, up = bmax.y - amin.y;
            float dx = Math.Min(left, right), dy = Math.Min(down, up);
            if (dx <= 0 || dy <= 0) return;
            Vector2 v = body.velocity;
            if (dx < dy)
            {
                float shift = left < right ? -dx : dx;
                body.transform.position += new Vector3(shift, 0, 0);
                if (v.x * shift < 0) v.x = 0;
            }
            else
            {
                float shift = down < up ? -dy : dy;
                body.transform.position += new Vector3(0, shift, 0);
                if (v.y * shift < 0) v.y = 0;
            }
            body.velocity = v;
        }
    }
}
