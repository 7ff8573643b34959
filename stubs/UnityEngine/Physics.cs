// Stand-in for Unity's physics (UnityEngine) for this project, not a physics engine: bodies fall
// under gravity and move by their velocity; a body with a collider entering a trigger box sends
// OnTriggerEnter; a moving body's sphere that comes to touch another solid sphere bounces off it
// (a velocity into it is reflected about the line between the centres where they first touch) and
// sends OnCollisionEnter, once per contact.
// There are no other contacts: no boxes, friction, mass or spin exchange.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
    }

    public enum RigidbodyConstraints
    {
        None = 0,
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public bool Contains(Vector3 point)
        {
            Vector3 d = point - center;
            return Mathf.Abs(d.x) <= size.x * 0.5f && Mathf.Abs(d.y) <= size.y * 0.5f && Mathf.Abs(d.z) <= size.z * 0.5f;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1;
        bool kinematic;
        public bool useGravity = true;
        public RigidbodyInterpolation interpolation;
        public RigidbodyConstraints constraints;

        // As in Unity, a body that turns kinematic stops.
        public bool isKinematic
        {
            get { return kinematic; }
            set
            {
                kinematic = value;
                if (value)
                    velocity = angularVelocity = Vector3.zero;
            }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        // As in Unity, a force that is not a finite number is ignored.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic && float.IsFinite(force.x + force.y + force.z))
                velocity += Change(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
                angularVelocity += Change(torque, mode);
        }

        Vector3 Change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    return v / mass * Time.fixedDeltaTime;
                case ForceMode.Impulse:
                    return v / mass;
                default:
                    return v;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal virtual bool Contains(Vector3 point)
        {
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                // The box is scaled but not rotated here, so a rotated box gets a smaller box than
                // in Unity, whose collider bounds enclose the rotated collider.
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        internal override bool Contains(Vector3 point)
        {
            return new Bounds(center, size).Contains(transform.InverseTransformPoint(point));
        }
    }

    public class SphereCollider : Collider
    {
        /// <summary>
        /// This stub gives a sphere zero-size bounds and uses the radius without the transform's
        /// scale, unlike Unity, which scales the radius by the largest axis of lossyScale.
        /// </summary>
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collider collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Rigidbody)> inside = new HashSet<(Collider, Rigidbody)>();
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step(float dt)
        {
            Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
            var from = new Dictionary<Transform, Vector3>();
            foreach (Rigidbody rb in bodies)
            {
                if (rb.isKinematic)
                    continue;
                from[rb.transform] = rb.position;
                if (rb.useGravity)
                    rb.velocity += gravity * dt;
                rb.position += rb.velocity * dt;
                if (rb.angularVelocity.sqrMagnitude > 0)
                    rb.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.rotation;
            }
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            foreach (Rigidbody rb in bodies)
            {
                SphereCollider a = rb.GetComponent<SphereCollider>();
                if (rb.isKinematic || a == null || !a.enabled || a.isTrigger)
                    continue;
                foreach (Collider other in colliders)
                {
                    if (!(other is SphereCollider b) || b == a || !b.enabled || b.isTrigger)
                        continue;
                    // The first moment in the step that the two spheres touch, so a fast ball can't
                    // pass through.
                    Vector3 start = from[a.transform] - (from.TryGetValue(b.transform, out Vector3 p) ? p : b.transform.position);
                    Vector3 path = a.transform.position - b.transform.position - start;
                    float reach = a.radius + b.radius;
                    float along = Vector3.Dot(start, path);
                    float gap = start.sqrMagnitude - reach * reach;
                    float disc = along * along - path.sqrMagnitude * gap;
                    float t = gap <= 0 ? 0 : disc < 0 || along >= 0 ? 2 : (-along - Mathf.Sqrt(disc)) / path.sqrMagnitude;
                    if (t > 1)
                    {
                        touching.Remove((a, b));
                    }
                    else if (touching.Add((a, b)))
                    {
                        Vector3 n = (start + path * t).normalized;
                        float into = Vector3.Dot(rb.velocity, n);
                        if (into < 0)
                            rb.velocity -= n * (2 * into);
                        // Only the moving body's own object gets the message here. A sphere
                        // without a Rigidbody receives none, unlike Unity, which notifies both
                        // objects.
                        rb.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
                    }
                }
            }
            foreach (Collider trigger in colliders)
            {
                if (!trigger.isTrigger || !trigger.enabled)
                    continue;
                foreach (Rigidbody rb in bodies)
                {
                    Collider other = rb.GetComponent<Collider>();
                    if (rb.destroyed || trigger.destroyed || other == null)
                        continue;
                    // Only the body's position is tested against the trigger, not the overlap of
                    // the two colliders as in Unity, and no OnTriggerExit is sent when the body
                    // leaves.
                    if (!trigger.Contains(rb.position))
                    {
                        inside.Remove((trigger, rb));
                    }
                    else if (inside.Add((trigger, rb)))
                    {
                        // Only the trigger's object is notified in this stub; Unity also sends
                        // OnTriggerEnter to the object of the other collider.
                        trigger.gameObject.SendMessage("OnTriggerEnter", other);
                    }
                }
            }
        }
    }
}
