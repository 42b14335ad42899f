// Stand-in for Unity's engine (UnityEngine): plain 2D physics. Boxes only, gravity and velocity on
// Rigidbody2D, OnCollisionEnter2D when a body's collider first overlaps another; no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Collider2D : Behaviour
    {
        internal virtual bool Box(out Vector2 min, out Vector2 max) { min = max = default; return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;

        // size * lossyScale, centred at position + offset.
        internal override bool Box(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 half = new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2;
            Vector2 c = (Vector2)transform.position + offset;
            min = c - half;
            max = c + half;
            return true;
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f, mass = 1f;
        public bool isKinematic, simulated = true;
        [NonSerialized] internal bool moving;
        [NonSerialized] internal Vector2 target;
        [NonSerialized] internal HashSet<Collider2D> touching = new HashSet<Collider2D>(ReferenceEqualityComparer.Instance);

        /// <summary>
        /// Force mode changes velocity at once, by force * fixedDeltaTime / mass, whereas Unity
        /// gathers forces and applies them in the next physics step; impulses divide by mass as in
        /// Unity.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * Time.fixedDeltaTime / mass;

        // Applied at the next physics step.
        public void MovePosition(Vector2 position) { target = position; moving = true; }
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Live() => EngineHost.comps.OfType<Collider2D>().Where(c => c.isActiveAndEnabled);

        static bool Contains(Collider2D c, Vector2 p) =>
            c.Box(out Vector2 min, out Vector2 max) && p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;

        static bool Overlap(Collider2D a, Collider2D b) =>
            a.Box(out Vector2 a0, out Vector2 a1) && b.Box(out Vector2 b0, out Vector2 b1)
            && a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y;

        // The collider containing the point with the lowest world z; ties go to the last created.
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D best = null;
            foreach (Collider2D c in Live())
                if (Contains(c, point) && (best is null || c.transform.position.z <= best.transform.position.z)) best = c;
            return best;
        }

        internal static void Simulate(float dt)
        {
            var bodies = EngineHost.comps.OfType<Rigidbody2D>().Where(b => b.simulated && b.gameObject.activeInHierarchy).ToList();
            foreach (Rigidbody2D b in bodies)
            {
                Transform t = b.transform;
                if (!b.isKinematic) b.velocity += new Vector2(0, -9.81f) * b.gravityScale * dt;
                if (b.moving) t.position = new Vector3(b.target.x, b.target.y, t.position.z);
                else if (!b.isKinematic) t.position += (Vector3)(b.velocity * dt);
                b.moving = false;
            }
            var colliders = Live().ToList();
            // Every simulated body reports overlaps, including a kinematic one with a static
            // collider, whereas Unity by default sends no collision messages between kinematic
            // bodies and static colliders.
            foreach (Rigidbody2D b in bodies)
                foreach (Collider2D own in b.GetComponents<Collider2D>().Where(c => c.isActiveAndEnabled))
                    foreach (Collider2D other in colliders)
                    {
                        if (other.gameObject == b.gameObject) continue;
                        if (!Overlap(own, other)) { b.touching.Remove(other); continue; }
                        if (!b.simulated || b.destroyed || !b.touching.Add(other)) continue;
                        Hit(b.gameObject, other);
                        Rigidbody2D ob = other.GetComponent<Rigidbody2D>();
                        if (ob is null || !ob.simulated) Hit(other.gameObject, own);
                    }
        }

        static void Hit(GameObject g, Collider2D other)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                EngineHost.Send(c, "OnCollisionEnter2D", new Collision2D { collider = other });
                EngineHost.Send(c, "OnCollisionEnter2D");
            }
        }
    }
}
