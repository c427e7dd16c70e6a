// Stand-in for the Unity engine: sphere colliders, touches, raycasts, bodies that move and
// navigation agents that walk straight to their destination.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A sphere of radius around its object's position.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision
    {
        public readonly GameObject gameObject;
        internal Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class CharacterController : Component
    {
        public bool isGrounded { get; private set; }

        /// <summary>Moves the object and stands it on the ground plane y = 0.</summary>
        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position + motion;
            isGrounded = position.y <= 0f;
            if (isGrounded)
                position.y = 0f;
            transform.position = position;
        }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        internal static void Clear()
        {
            touching.Clear();
            ignored.Clear();
        }

        /// <summary>Moves bodies and agents, then sends the trigger and collision messages of touching spheres.</summary>
        internal static void Step(float deltaTime)
        {
            // Bodies move only by their velocity. There is no gravity and no push-back from other
            // colliders, both of which Unity's Rigidbody applies.
            foreach (Rigidbody body in Engine.Active<Rigidbody>())
                body.transform.position = body.transform.position + body.velocity * deltaTime;
            foreach (AI.NavMeshAgent agent in Engine.Active<AI.NavMeshAgent>())
                agent.Walk(deltaTime);

            List<Collider> colliders = Engine.Active<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || ignored.Contains((a, b)) ||
                        Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    bool before = touching.Contains((a, b));
                    // Collision messages are sent without checking for a Rigidbody, which Unity
                    // requires on at least one side, and OnCollisionStay and OnCollisionExit are
                    // never sent.
                    if (a.isTrigger || b.isTrigger)
                        Tell(a, b, before ? "OnTriggerStay" : "OnTriggerEnter");
                    else if (!before)
                    {
                        Tell(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                        Tell(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                    }
                }
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
                if (colliders.Contains(a) && colliders.Contains(b))
                    Tell(a, b, "OnTriggerExit");
            touching = now;
        }

        private static void Tell(Collider a, Collider b, string message)
        {
            Tell(a.gameObject, message, b);
            Tell(b.gameObject, message, a);
        }

        private static void Tell(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToList())
                behaviour.Send(message, argument);
        }

        /// <summary>
        /// The nearest non-trigger collider along the ray, skipping one that holds the origin. Every
        /// object is on the default layer, which the scripts' masks include.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // The layer mask is ignored, and triggers are never hit, although Unity's default
            // settings let raycasts hit them. The direction is used as given, so it must have
            // length 1, where Unity normalizes it.
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (Collider collider in Engine.Active<Collider>())
            {
                Vector3 toCentre = collider.transform.position - origin;
                float along = Vector3.Dot(toCentre, direction);
                float aside = toCentre.magnitude * toCentre.magnitude - along * along;
                if (collider.isTrigger || toCentre.magnitude <= collider.radius || along < 0f || aside > collider.radius * collider.radius)
                    continue;
                float distance = along - (float)System.Math.Sqrt(collider.radius * collider.radius - aside);
                if (distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }
    }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete }

    /// <summary>Walks straight toward its destination at its speed; with none it stays put.</summary>
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;
        public bool autoBraking = true;
        private Vector3 target;
        private bool hasDestination;

        public Vector3 destination
        {
            get => target;
            set { target = value; hasDestination = true; }
        }

        public float remainingDistance => hasDestination ? Vector3.Distance(transform.position, target) : 0f;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public bool pathPending => false;

        internal void Walk(float deltaTime)
        {
            if (hasDestination)
                transform.position = remainingDistance <= speed * deltaTime
                    ? target
                    : transform.position + (target - transform.position).normalized * (speed * deltaTime);
        }
    }
}
