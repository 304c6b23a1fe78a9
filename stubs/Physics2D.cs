// A stand-in for the Unity engine's 2D physics, written from the scripts in src/: bodies that move by
// their velocity, circle colliders, trigger and collision messages, and overlap queries by layer.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Velocity alone moves bodies here; Unity also applies gravity, with a scale of 1 by
        /// default.
        /// </summary>
        public Vector2 velocity;
    }

    /// <summary>A circle of the given radius about its object's position.</summary>
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct LayerMask
    {
        static readonly string[] names = { "Default", "Player", "Enemy" };
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string layerName) => System.Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<T> Live<T>(int layerMask = ~0) =>
            Engine.objects.Where(o => o.activeInHierarchy && (layerMask >> o.layer & 1) != 0).SelectMany(o => o.components.OfType<T>());

        static bool Overlaps(Collider2D c, Vector2 point, float radius) => Vector2.Distance(c.transform.position, point) < c.radius + radius;

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) =>
            Live<Collider2D>(layerMask).Where(c => Overlaps(c, point, radius)).ToArray();

        /// <summary>Moves the bodies, then tells both sides of each contact that began or ended.</summary>
        internal static void Step()
        {
            foreach (Rigidbody2D body in Live<Rigidbody2D>().ToArray())
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            Collider2D[] all = Live<Collider2D>().ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Every pair is tested whether or not either side has a Rigidbody2D; Unity reports no
            // contact between two colliders that both lack one.
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if (Overlaps(all[i], all[j].transform.position, all[j].radius)) now.Add((all[i], all[j]));
            foreach (var pair in now.Where(p => !contacts.Contains(p)).ToArray()) Touch(pair, "Enter");
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToArray()) Touch(pair, "Exit");
            contacts = now;
        }

        static void Touch((Collider2D a, Collider2D b) pair, string phase)
        {
            if (pair.a.isTrigger || pair.b.isTrigger)
            {
                Engine.Send(pair.a.gameObject, "OnTrigger" + phase + "2D", pair.b);
                Engine.Send(pair.b.gameObject, "OnTrigger" + phase + "2D", pair.a);
            }
            else if (phase == "Enter")
            {
                // Solid contacts get only the Enter message here; Unity also sends
                // OnCollisionStay2D and OnCollisionExit2D.
                Engine.Send(pair.a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = pair.b.gameObject });
                Engine.Send(pair.b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = pair.a.gameObject });
            }
        }
    }
}
