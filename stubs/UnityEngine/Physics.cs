// Stand-in for Unity's physics (UnityEngine) for this project, not a physics engine: bodies fall
// under gravity and move by their velocity; a body with a collider entering a trigger box sends
// OnTriggerEnter.
// There are no collisions.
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
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyInterpolation interpolation;
        public RigidbodyConstraints constraints;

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

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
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

        internal static void Step(float dt)
        {
            Rigidbody[] bodies = Object.FindObjectsOfType<Rigidbody>();
            foreach (Rigidbody rb in bodies)
            {
                if (rb.isKinematic)
                    continue;
                if (rb.useGravity)
                    rb.velocity += gravity * dt;
                rb.position += rb.velocity * dt;
                if (rb.angularVelocity.sqrMagnitude > 0)
                    rb.rotation = Quaternion.AngleAxis(rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg, rb.angularVelocity) * rb.rotation;
            }
            foreach (Collider trigger in Object.FindObjectsOfType<Collider>())
            {
                if (!trigger.isTrigger || !trigger.enabled)
                    continue;
                foreach (Rigidbody rb in bodies)
                {
                    Collider other = rb.GetComponent<Collider>();
                    if (rb.destroyed || trigger.destroyed || other == null)
                        continue;
                    if (!trigger.Contains(rb.position))
                    {
                        inside.Remove((trigger, rb));
                    }
                    else if (inside.Add((trigger, rb)))
                    {
                        trigger.gameObject.SendMessage("OnTriggerEnter", other);
                    }
                }
            }
        }
    }
}
