// A plain stand-in for the Unity engine's 2D physics, not the engine: bodies moved by their velocity,
// gravity for Dynamic bodies, box colliders, solid boxes that stop Dynamic bodies, trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Gravity here is a fixed 9.81 pull scaled by gravityScale and the frame's Time.deltaTime,
    /// whereas Unity steps physics on its fixed timestep and takes gravity from Physics2D.gravity.
    /// </summary>
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public RigidbodyType2D bodyType;
        public float velocityX { get => velocity.x; set => velocity.x = value; }
        public float velocityY { get => velocity.y; set => velocity.y = value; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);
        [System.NonSerialized] internal int id = ++count;
        static int count;

        internal Rigidbody2D body
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D r) return r;
                return null;
            }
        }

        internal Vector2 center => (Vector2)transform.position + offset;
    }

    public class BoxCollider2D : Collider2D { }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static bool Dynamic(Rigidbody2D r) => r != null && r.bodyType == RigidbodyType2D.Dynamic;

        internal static void Step()
        {
            float dt = Time.deltaTime;
            var live = Host.Live().ToList();
            foreach (var r in live.OfType<Rigidbody2D>().Where(r => r.bodyType != RigidbodyType2D.Static))
            {
                if (Dynamic(r)) r.velocity.y -= 9.81f * r.gravityScale * dt;
                r.transform.position += (Vector3)(r.velocity * dt);
            }
            var boxes = live.OfType<Collider2D>().ToList();
            var body = boxes.ToDictionary(c => c, c => c.body);
            var solid = boxes.Where(b => !b.isTrigger && !Dynamic(body[b])).ToList();
            foreach (var a in boxes.Where(a => !a.isTrigger && Dynamic(body[a])))
                foreach (var b in solid)
                {
                    Vector2 depth = Depth(a, b);
                    if (depth.x <= 0 || depth.y <= 0) continue;
                    var r = body[a];
                    Vector2 d = a.center - b.center;
                    if (depth.x < depth.y) { r.transform.position += new Vector3(d.x < 0 ? -depth.x : depth.x, 0, 0); r.velocity.x = 0; }
                    else { r.transform.position += new Vector3(0, d.y < 0 ? -depth.y : depth.y, 0); r.velocity.y = 0; }
                }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = boxes[i].id < boxes[j].id ? (boxes[i], boxes[j]) : (boxes[j], boxes[i]);
                    if (!a.isTrigger && !b.isTrigger || body[a] == body[b]) continue;
                    Vector2 depth = Depth(a, b);
                    if (depth.x > 0 && depth.y > 0 && now.Add((a, b)) && !contacts.Contains((a, b))) entered.Add((a, b));
                }
            // Only entering is reported: unlike Unity, this stub never sends OnTriggerStay2D or
            // OnTriggerExit2D.
            contacts = now;
            foreach (var (a, b) in entered)
            {
                if (!a.enabled || !a.gameObject.activeInHierarchy || !b.enabled || !b.gameObject.activeInHierarchy) { contacts.Remove((a, b)); continue; }
                Tell(a, b, body[a]);
                Tell(b, a, body[b]);
            }
        }

        /// <summary>How far two boxes overlap along x and y; both are positive only when they overlap.</summary>
        static Vector2 Depth(Collider2D a, Collider2D b)
        {
            Vector2 d = a.center - b.center;
            // Size and offset are used as given, with no regard to the transform's scale or
            // rotation, which Unity's box colliders do take into account.
            return new Vector2((a.size.x + b.size.x) / 2 - Mathf.Abs(d.x), (a.size.y + b.size.y) / 2 - Mathf.Abs(d.y));
        }

        static void Tell(Collider2D collider, Collider2D other, Rigidbody2D r)
        {
            Host.Send(collider.gameObject, "OnTriggerEnter2D", other);
            if (r != null && r.gameObject != collider.gameObject) Host.Send(r.gameObject, "OnTriggerEnter2D", other);
        }
    }
}
