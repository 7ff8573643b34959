// Stand-in for Unity's scene objects (UnityEngine) for this project, not the engine: objects,
// game objects with their components, behaviours and the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = string.Empty;

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            // DestroyImmediate takes the same path as Destroy in this stub; in Unity, Destroy
            // waits until after the current frame's update, while DestroyImmediate destroys the
            // object at once.
            Engine.Destroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original);
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Instantiate(original);
        }

        /// <summary>
        /// Only components on active game objects are searched. So
        /// FindObjectsOfType&lt;GameObject&gt; gives an empty array in this stub, whereas Unity
        /// returns the active game objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    if (c is T t)
                        found.Add(t);
                }
            }
            return found.ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        readonly Transform trans;

        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            trans = (Transform)AddComponent(typeof(Transform));
        }

        public Transform transform
        {
            get { return trans; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (trans.parent is null || trans.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Engine.Sync();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                    return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (c.GetType().Name == type)
                    return c;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1 })
                {
                    if (needed != null && GetComponent(needed) == null)
                        AddComponent(needed == typeof(Collider) ? typeof(BoxCollider) : needed);
                }
            }
            var c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (c is Behaviour b)
                Engine.behaviours.Add(b);
            Engine.Sync();
            return c;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
                return;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                    Engine.Call(c, methodName, value);
            }
        }

    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public void SendMessage(string methodName, object value = null)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started, isOn;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                    return;
                isEnabled = value;
                Engine.Sync();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && !destroyed && go.activeInHierarchy; }
        }

        internal virtual void EngineAwake()
        {
        }

        internal virtual void EngineEnable()
        {
        }

        internal virtual void EngineDisable()
        {
        }

        internal virtual void EngineDestroy()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal override void EngineAwake()
        {
            Engine.Call(this, "Awake");
        }

        internal override void EngineEnable()
        {
            Engine.Call(this, "OnEnable");
        }

        internal override void EngineDisable()
        {
            Engine.Call(this, "OnDisable");
        }

        internal override void EngineDestroy()
        {
            Engine.Call(this, "OnDestroy");
        }
    }

    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Transform par;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = Usable(value); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 lossyScale
        {
            // Scales are multiplied axis by axis and rotations are ignored, unlike Unity, where a
            // rotated child of a non-uniformly scaled parent gets a different lossyScale from its
            // world matrix.
            get { return par is null ? localScl : Vector3.Scale(par.lossyScale, localScl); }
        }

        public Vector3 position
        {
            get { return par is null ? localPos : par.TransformPoint(localPos); }
            set { localPos = par is null ? value : par.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return par is null ? localRot : par.rotation * localRot; }
            set { localRot = par is null ? Usable(value) : Quaternion.Inverse(par.rotation) * Usable(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Transform parent
        {
            get { return par; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 wPos = position;
            Quaternion wRot = rotation;
            Vector3 wScale = lossyScale;
            if (par is object)
                par.children.Remove(this);
            par = p;
            if (p is object)
                p.children.Add(this);
            if (worldPositionStays)
            {
                position = wPos;
                rotation = wRot;
                localScl = p is null ? wScale : Divide(wScale, p.lossyScale);
            }
            Engine.Sync();
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + TransformVector(p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            return Divide(Quaternion.Inverse(rotation) * (p - position), lossyScale);
        }

        public Vector3 TransformVector(Vector3 v)
        {
            return rotation * Vector3.Scale(lossyScale, v);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0)
                rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public void Rotate(Vector3 eulers)
        {
            localRot = Usable(localRot * Quaternion.Euler(eulers));
        }

        internal void Detach()
        {
            if (par is object)
                par.children.Remove(this);
            par = null;
        }

        static Quaternion Usable(Quaternion q)
        {
            float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            if (m < 1e-6f)
                return Quaternion.identity;
            return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
        }
    }
}
