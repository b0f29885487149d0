// Stand-in for the inside of Unity's player loop: the live objects, the messages sent to scripts (found by reflection
// on any access level, the most-derived one), the lifecycle Awake -> OnEnable -> Start -> Update -> OnDisable, the
// placeholders for null serialized fields (a blank child holding the component), destruction, and one frame (EngineHost.Step).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();          // creation order
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // creation order
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
        internal static int serial;
        internal static int hold;   // > 0 while a scene or prefab is built: Awake/OnEnable of new scripts wait

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The most-derived method of that name and parameter count declared by the script's class or its bases.
        static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameterCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        // An exception in a script is logged and the frame goes on, as in Unity.
        static void Invoke(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        internal static void Message(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m != null)
            {
                Invoke(target, m, args);
            }
        }

        internal static void SendMessage(MonoBehaviour target, string name, object value)
        {
            MethodInfo one = FindMethod(target.GetType(), name, 1);
            if (one != null && (value == null ? !one.GetParameters()[0].ParameterType.IsValueType : one.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                if (value != null || FindMethod(target.GetType(), name, 0) == null)
                {
                    Invoke(target, one, new object[] { value });
                    return;
                }
            }
            MethodInfo none = FindMethod(target.GetType(), name, 0);
            if (none != null)
            {
                Invoke(target, none, new object[0]);
            }
        }

        // Brings a script's state in line with its object: Awake the first time it is on an active object (unless a
        // scene or prefab is being built), OnEnable when it becomes active-and-enabled, OnDisable when it stops being so.
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed)
            {
                return;
            }
            if (!b.awoken)
            {
                if (hold > 0 || !b.gameObject.activeInHierarchy)
                {
                    return;
                }
                b.awoken = true;
                FillNullFields(b);
                Message(b, "Awake");
                if (b.destroyed)
                {
                    return;
                }
            }
            bool active = b.gameObject.activeInHierarchy;
            if (active && b.enabled && !b.live)
            {
                b.live = true;
                if (!b.started && !pendingStart.Contains(b))
                {
                    pendingStart.Add(b);
                }
                Message(b, "OnEnable");
            }
            else if (!(active && b.enabled) && b.live)
            {
                b.live = false;
                Message(b, "OnDisable");
            }
            if (!active)
            {
                StopCoroutines(b);
            }
        }

        // Refresh for every script of the hierarchy, parents first.
        internal static void Refresh(GameObject go)
        {
            var list = new List<MonoBehaviour>();
            CollectScripts(go, list);
            foreach (MonoBehaviour b in list)
            {
                Refresh(b);
            }
        }

        static void CollectScripts(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour)
                {
                    list.Add((MonoBehaviour)c);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                CollectScripts(child.gameObject, list);
            }
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, b))
                {
                    c.done = true;
                }
            }
        }

        // Ends a scene or prefab build: the scripts held back get Awake and OnEnable, in hierarchy order.
        internal static void ReleaseHold()
        {
            if (--hold > 0)
            {
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parentTransform == null && !go.destroyed)
                {
                    Refresh(go);
                }
            }
        }

        // Placeholder for prefab content that is not written: a null public or [SerializeField] field of a GameObject
        // or component type gets a blank child named after the field, holding that component.
        static void FillNullFields(MonoBehaviour b)
        {
            if (b.gameObject.fieldBlank)
            {
                return;
            }
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type type = f.FieldType;
                    bool isObject = type == typeof(GameObject);
                    bool isComponent = typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                        && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
                    if (!(isObject || isComponent) || !Object.IsSerialized(f) || (Object)f.GetValue(b) != null)
                    {
                        continue;
                    }
                    // Unity creates no such child: an unassigned serialized reference stays unset
                    // there. So a script here may find a blank object where Unity would give it
                    // nothing.
                    Transform child = b.transform.MakeBlankChild(f.Name, true);
                    if (isObject)
                    {
                        f.SetValue(b, child.gameObject);
                    }
                    else
                    {
                        f.SetValue(b, type == typeof(Transform) ? child : child.gameObject.AddComponent(type));
                    }
                }
            }
        }

        // OnTransformParentChanged to the moved hierarchy, OnTransformChildrenChanged to the old and new parent.
        internal static void ParentChanged(Transform moved, Transform oldParent, Transform newParent)
        {
            if (hold > 0)
            {
                return;
            }
            var list = new List<MonoBehaviour>();
            CollectScripts(moved.gameObject, list);
            foreach (MonoBehaviour b in list)
            {
                if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Message(b, "OnTransformParentChanged");
                }
            }
            ChildrenChanged(oldParent);
            ChildrenChanged(newParent);
        }

        static void ChildrenChanged(Transform parent)
        {
            if (hold > 0 || parent == null || !parent.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in parent.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed)
                {
                    Message((MonoBehaviour)c, "OnTransformChildrenChanged");
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject)
            {
                DestroyObject((GameObject)obj);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            }
            else if (obj is Component)
            {
                var c = (Component)obj;
                if (c is MonoBehaviour)
                {
                    Ending((MonoBehaviour)c);
                }
                c.destroyed = true;
                c.owner.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Ending(MonoBehaviour b)
        {
            if (b.live)
            {
                b.live = false;
                Message(b, "OnDisable");
            }
            if (b.awoken)
            {
                Message(b, "OnDestroy");
            }
            StopCoroutines(b);
        }

        static void DestroyObject(GameObject go)
        {
            var scripts = new List<MonoBehaviour>();
            CollectScripts(go, scripts);
            foreach (MonoBehaviour b in scripts)
            {
                Ending(b);
            }
            MarkDestroyed(go);
            Transform parent = go.transform.parentTransform;
            if (parent != null)
            {
                parent.children.Remove(go.transform);
                if (!parent.destroyed)
                {
                    ChildrenChanged(parent);
                }
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        // One frame: Android answers, time, scene loads, Starts, Updates, coroutines, then the Destroys of the frame.
        internal static void Frame()
        {
            AndroidJavaObject.DeliverAnswers();
            Time.Advance();
            foreach (AsyncOperation load in sceneLoads.ToArray())
            {
                load.Tick();
            }

            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] starts = pendingStart.ToArray();
                pendingStart.Clear();
                Array.Sort(starts, (a, b) => a.serial.CompareTo(b.serial));
                foreach (MonoBehaviour b in starts)
                {
                    if (b.live && !b.started && !b.destroyed)
                    {
                        b.started = true;
                        Message(b, "Start");
                    }
                }
            }

            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.live && b.started && !b.destroyed)
                {
                    Message(b, "Update");
                }
            }

            bodies.RemoveAll(b => b.destroyed);
            // Bodies are stepped once per rendered frame, after Update and with that frame's
            // deltaTime. Unity steps physics in its fixed-timestep phase, before Update.
            foreach (Rigidbody body in bodies)
            {
                if (body.gameObject.activeInHierarchy)
                {
                    body.Fall(Time.deltaTime);
                }
            }

            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.owner.destroyed)
                {
                    c.done = true;
                }
                if (!c.done && c.Ready())
                {
                    c.Advance();
                }
            }
            coroutines.RemoveAll(c => c.done);

            while (pendingDestroy.Count > 0)
            {
                Object[] doomed = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in doomed)
                {
                    DestroyNow(o);
                }
            }
            behaviours.RemoveAll(b => b.destroyed);
        }

        /// <summary>
        /// Every object is dropped without OnDisable or OnDestroy. Unity sends both to the awoken
        /// scripts of objects it destroys.
        /// </summary>
        internal static void Clear()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            bodies.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            sceneLoads.Clear();
            hold = 0;
        }
    }
}
