// Stand-in for the Unity engine's player loop (UnityEngine) for this project, not the engine: the
// messages in Unity's order, activation, Destroy, Instantiate and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        internal static int building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Brings every behaviour in line with its object's activity: Awake once when its object is
        // first active, then OnEnable / OnDisable as being active and enabled changes.
        internal static void Sync()
        {
            if (building > 0)
                return;
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.destroyed)
                    continue;
                if (!b.go.activeInHierarchy)
                {
                    if (b.isOn)
                    {
                        b.isOn = false;
                        b.EngineDisable();
                    }
                    continue;
                }
                if (!b.awoken)
                {
                    b.awoken = true;
                    b.EngineAwake();
                }
                bool on = b.isActiveAndEnabled;
                if (on != b.isOn)
                {
                    b.isOn = on;
                    if (on)
                        b.EngineEnable();
                    else
                        b.EngineDisable();
                }
            }
        }

        internal static bool Call(Component target, string method, object arg = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo mi))
            {
                for (Type t = type; t != null && mi == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == method && m.GetParameters().Length <= 1)
                        {
                            mi = m;
                            break;
                        }
                    }
                }
                methods[(type, method)] = mi;
            }
            if (mi == null)
                return false;
            try
            {
                mi.Invoke(target, mi.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        static void Each(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b is MonoBehaviour && b.isOn && b.started && !b.destroyed)
                    Call(b, message);
            }
        }

        internal static void Frame()
        {
            Time.frameCount++;
            // Every frame here lasts exactly fixedDeltaTime and runs one FixedUpdate. Unity
            // measures real frame time and runs as many fixed steps as that time needs.
            Time.deltaTime = Time.fixedDeltaTime;
            Time.time += Time.deltaTime;
            // Both follow game time in this stub. In Unity, realtimeSinceStartup is wall-clock
            // time and timeSinceLevelLoad restarts at each scene load.
            Time.realtimeSinceStartup = Time.time;
            Time.timeSinceLevelLoad = Time.time;

            foreach (var load in pendingLoads.ToArray())
            {
                pendingLoads.Remove(load);
                Build(load.Key);
                if (load.Value != null)
                {
                    load.Value.progress = 1;
                    load.Value.isDone = true;
                }
            }
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b is MonoBehaviour && b.isOn && !b.started && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            Each("FixedUpdate");
            Physics.Step(Time.fixedDeltaTime);
            Each("Update");
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b is Animator a && a.isOn && !a.destroyed)
                    a.Advance(Time.deltaTime);
            }
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b is Animator a && a.isOn && !a.destroyed)
                    a.gameObject.SendMessage("OnAnimatorIK", 0);
            }
            Each("LateUpdate");
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b is Camera cam && cam.isOn && !cam.destroyed)
                {
                    foreach (Component c in cam.gameObject.components.ToArray())
                    {
                        if (c is MonoBehaviour m && m.isOn && m.started)
                        {
                            Call(m, "OnPreRender");
                            if (!m.destroyed)
                                CallRenderImage(m, cam.targetTexture);
                            if (!m.destroyed)
                                Call(m, "OnPostRender");
                        }
                    }
                }
            }
            Input.keysDown.Clear();
            for (int i = 0; i < 3; i++)
            {
                Input.mouseDown[i] = false;
                Input.mouseUp[i] = false;
            }
        }

        static void CallRenderImage(MonoBehaviour m, RenderTexture source)
        {
            MethodInfo mi = m.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (mi != null)
                mi.Invoke(m, new object[] { source, null });
        }

        internal static void Build(string sceneName)
        {
            building++;
            try
            {
                // A scene name with no registered builder throws KeyNotFoundException here, where
                // Unity logs an error for a scene it cannot load.
                builders[sceneName]();
            }
            finally
            {
                building--;
            }
            SceneManager.loaded.Add(sceneName);
            Sync();
        }

        /// <summary>
        /// Destruction happens at once in this stub, while Unity's Destroy waits until the end of
        /// the current frame. A Transform passed alone is silently kept, where Unity logs an error.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                    Destroy(child.gameObject);
                foreach (Component c in go.components.ToArray())
                    DestroyComponent(c);
                go.transform.Detach();
                go.destroyed = true;
                go.transform.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (!(c is Transform))
                {
                    DestroyComponent(c);
                    c.go.components.Remove(c);
                }
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed || c is Transform)
                return;
            if (c is Behaviour b)
            {
                if (b.isOn)
                {
                    b.isOn = false;
                    b.EngineDisable();
                }
                if (b.awoken)
                    b.EngineDestroy();
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        // Clones a whole hierarchy: each component is copied field by field; references to objects
        // inside the original point to their clones; lists, arrays and [Serializable] class
        // instances are copied, never shared.
        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            building++;
            try
            {
                clone = CloneTree(source, null, map);
                clone.name = source.name + "(Clone)";
                clone.transform.localPosition = source.transform.position;
                clone.transform.localRotation = source.transform.rotation;
                clone.transform.localScale = source.transform.lossyScale;
                foreach (var pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, pair.Value, c.GetType(), map);
                }
            }
            finally
            {
                building--;
            }
            Sync();
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent is object)
                go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.go = go;
                go.components.Add(copy);
                if (copy is Behaviour b)
                {
                    behaviours.Add(b);
                    b.enabled = ((Behaviour)c).enabled;
                }
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object source, object target, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                // Every instance field is copied, private and unserialized ones too, except
                // delegates. Unity's Instantiate carries over only serialized fields.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value is null)
                return null;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            Type type = value.GetType();
            if (value is Object || type.IsValueType || value is string)
                return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System"))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        public string name { get; internal set; }

        public bool isLoaded
        {
            get { return SceneManager.loaded.Contains(name); }
        }
    }

    // Scenes are built by the builders that the host registered; a load runs at the start of the
    // next frame, as in Unity.
    public static class SceneManager
    {
        internal static readonly List<string> loaded = new List<string>();

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// mode is ignored, so a Single load adds the scene's objects without removing what is
        /// already loaded, whereas Unity unloads the current scenes first.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(sceneName, null));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            Engine.pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        /// <summary>
        /// Any name gives a Scene here, even one never loaded. Unity returns an invalid Scene for a
        /// name it does not find among the loaded scenes.
        /// </summary>
        public static Scene GetSceneByName(string sceneName)
        {
            return new Scene { name = sceneName };
        }

        /// <summary>
        /// Only reports whether the scene is loaded and makes nothing the active scene, unlike
        /// Unity.
        /// </summary>
        public static bool SetActiveScene(Scene scene)
        {
            return scene.isLoaded;
        }
    }
}
