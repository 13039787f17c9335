// Stand-in for the Unity engine's physics and navigation: bodies move by their velocity (no gravity,
// no collision response), agents go straight to their destination, box triggers send their
// messages, and rays hit boxes. Rotation is ignored for boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        // Mass 1: a force changes the velocity by force times the step.
        public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
        /// <summary>
        /// Sets the rotation at once, whereas Unity applies MoveRotation during the next physics
        /// step.
        /// </summary>
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }

    public class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
        internal Vector3 Min => transform.position + center - Half;
        internal Vector3 Max => transform.position + center + Half;
        Vector3 Half
        {
            get { Vector3 s = Vector3.Scale(size, transform.lossyScale) / 2f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        /// <summary>
        /// Acceleration, angularSpeed, avoidancePriority and areaMask are stored but never read
        /// here, so the agent moves at full speed from its first step and snaps to face its target;
        /// Unity accelerates, turns at angularSpeed and uses priority and area mask for avoidance
        /// and paths.
        /// </summary>
        public float acceleration = 8f;
        public float angularSpeed = 120f;
        public int avoidancePriority = 50;
        public int areaMask = -1;
        public bool updateRotation = true;
        public Vector3 velocity;

        Vector3 destination;
        public bool hasPath { get; private set; }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        /// <summary>
        /// Always accepts the target and reports a path at once, with no reachability check; Unity
        /// computes paths over time and returns false when the request cannot be made.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Step(float dt)
        {
            if (!hasPath) return;
            Vector3 toGo = destination - transform.position;
            velocity = toGo.normalized * speed;
            if (updateRotation && new Vector3(toGo.x, 0f, toGo.z).sqrMagnitude > 0f)
                transform.rotation = Quaternion.LookRotation(new Vector3(toGo.x, 0f, toGo.z));
            if (toGo.magnitude <= speed * dt)
            {
                transform.position = destination;
                hasPath = false;
                velocity = Vector3.zero;
            }
            else transform.position += velocity * dt;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>
        /// These overloads pass a mask of -1, so every layer counts; Unity's defaults use
        /// DefaultRaycastLayers, which leaves out the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, -1);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, -1);

        // The nearest box along the ray within range, leaving out boxes that hold the ray's start.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            foreach (BoxCollider box in Boxes())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector3 min = box.Min, max = box.Max;
                float near = 0f, far = float.PositiveInfinity;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis), lo = Axis(min, axis), hi = Axis(max, axis);
                    inside &= o >= lo && o <= hi;
                    if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) far = -1f; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || near > far || near > best) continue;
                best = near;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, collider = box };
            }
            return hitInfo.collider != null;
        }

        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        static List<BoxCollider> Boxes()
        {
            var boxes = new List<BoxCollider>();
            foreach (GameObject go in GameObject.all)
                foreach (Component component in go.components)
                    if (component is BoxCollider box && box.Live) boxes.Add(box);
            return boxes;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null && !body.isKinematic) go.transform.position += body.velocity * dt;
                NavMeshAgent agent = go.GetComponent<NavMeshAgent>();
                if (agent != null && agent.enabled) agent.Step(dt);
            }

            List<BoxCollider> boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            // One trigger in a pair is enough here; Unity also needs a Rigidbody on at least one
            // side before it sends trigger messages.
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && Overlap(boxes[i], boxes[j])) now.Add((boxes[i], boxes[j]));
            foreach ((BoxCollider a, BoxCollider b) in now)
                if (!touching.Contains((a, b))) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
            foreach ((BoxCollider a, BoxCollider b) in touching)
                if (!now.Contains((a, b)) && a.Live && b.Live) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
            touching = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
        }

        // To the collider's object, and to the object of the nearest Rigidbody above it when that is another.
        static void Send(Collider collider, string message, Collider other)
        {
            collider.gameObject.SendMessage(message, other);
            Transform body = collider.transform;
            while (body != null && body.GetComponent<Rigidbody>() == null) body = body.parent;
            if (body != null && body != collider.transform) body.gameObject.SendMessage(message, other);
        }
    }
}
