// Stand-in for the Unity engine's physics: sphere and box colliders, rigidbodies that move by their
// velocity each frame, trigger and collision messages with a bounce off solid colliders, and
// Physics.SphereCast. Only what the game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicMaterial : Object { }

    public abstract class Collider : Component
    {
        public bool isTrigger;
        public PhysicMaterial material;

        /// <summary>
        /// Whether a sphere at c of radius r overlaps this collider; point is the nearest point of
        /// this collider and normal points from it toward c.
        /// </summary>
        internal abstract bool Overlap(Vector3 c, float r, out Vector3 point, out Vector3 normal, out float depth);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

        internal override bool Overlap(Vector3 c, float r, out Vector3 point, out Vector3 normal, out float depth)
        {
            Vector3 centre = transform.position;
            float own = WorldRadius, d = Vector3.Distance(c, centre);
            normal = d > 1e-6f ? (c - centre) / d : Vector3.forward;
            point = centre + normal * own;
            depth = r + own - d;
            return d < r + own;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override bool Overlap(Vector3 c, float r, out Vector3 point, out Vector3 normal, out float depth)
        {
            Vector3 local = transform.InverseTransformPoint(c);
            var clamped = new Vector3(Math.Clamp(local.x, -size.x / 2, size.x / 2), Math.Clamp(local.y, -size.y / 2, size.y / 2), Math.Clamp(local.z, -size.z / 2, size.z / 2));
            point = transform.TransformPoint(clamped);
            float d = Vector3.Distance(c, point);
            normal = d > 1e-6f ? (c - point) / d : Vector3.forward;
            depth = r - d;
            return d < r;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

        static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        /// <summary>
        /// Moves every body by its velocity. A body's sphere that starts touching a collider sends
        /// OnTriggerEnter when either is a trigger, else OnCollisionEnter and bounces off; the
        /// messages reach the scripts of both objects.
        /// </summary>
        internal static void Step()
        {
            foreach (var body in Engine.bodies.ToArray())
            {
                if (!Live(body)) continue;
                body.transform.position += body.velocity * Time.deltaTime;
                var sphere = body.GetComponent<SphereCollider>();
                if (sphere == null) continue;
                foreach (var other in Engine.colliders.ToArray())
                {
                    if (!Live(body) || !Live(other) || other.gameObject == body.gameObject) continue;
                    var key = (sphere.GetInstanceID(), other.GetInstanceID());
                    if (!other.Overlap(body.transform.position, sphere.WorldRadius, out _, out Vector3 normal, out float depth))
                    {
                        touching.Remove(key);
                        continue;
                    }
                    if (!touching.Add(key)) continue;
                    if (sphere.isTrigger || other.isTrigger)
                    {
                        Engine.SendMessage(body.gameObject, "OnTriggerEnter", other);
                        Engine.SendMessage(other.gameObject, "OnTriggerEnter", sphere);
                        continue;
                    }
                    float into = Vector3.Dot(body.velocity, normal);
                    if (into < 0) body.velocity -= normal * (2 * into);
                    body.transform.position += normal * Math.Max(depth, 0);
                    Engine.SendMessage(body.gameObject, "OnCollisionEnter", new Collision(other.gameObject));
                    Engine.SendMessage(other.gameObject, "OnCollisionEnter", new Collision(body.gameObject));
                }
            }
        }

        /// <summary>Sweeps a sphere along the direction; colliders it overlaps at the start are ignored.</summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            Vector3 dir = direction.normalized;
            var candidates = Engine.colliders.Where(c => Live(c) && !c.Overlap(origin, radius, out _, out _, out _)).ToList();
            for (float s = 0; s <= maxDistance; s += 0.02f)
            {
                Vector3 centre = origin + dir * s;
                foreach (var c in candidates)
                    if (c.Overlap(centre, radius, out Vector3 point, out _, out _))
                    {
                        hitInfo = new RaycastHit { point = point, distance = s, collider = c };
                        return true;
                    }
            }
            hitInfo = default;
            return false;
        }
    }
}
