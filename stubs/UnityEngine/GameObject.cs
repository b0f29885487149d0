// Stand-in for the Unity engine's GameObject: active state, layer, components, Find and SendMessage.
// A blank object (made in place of prefab content that is not written) gets the component a script
// asks for with GetComponent<T>().
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every object starts with a Transform as components[0], which the transform property relies
    /// on; Attach also registers each script and Rigidbody with Engine. Lookups walk the components
    /// list and then the Transform children.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool asset;             // part of a prefab made by EngineHost.Prefab: no messages, not found
        internal bool dontDestroyOnLoad;
        internal bool blank;             // made by Transform.Find / GameObject.Find or for a null field
        internal bool fieldBlank;        // made for a null field: its own fields are left as they are

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and reports an error for
        /// others.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfFlag || asset || destroyed)
                {
                    return false;
                }
                Transform parent = transform.parentTransform;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value)
            {
                return;
            }
            activeSelfFlag = value;
            Engine.Refresh(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            c.serial = ++Engine.serial;
            components.Add(c);
            if (c is MonoBehaviour)
            {
                Engine.behaviours.Add((MonoBehaviour)c);
            }
            if (c is Rigidbody)
            {
                Engine.bodies.Add((Rigidbody)c);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour)
            {
                Engine.Refresh((MonoBehaviour)c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            Type type = typeof(T);
            // Unity's GetComponent returns null when nothing matches; here a blank object instead
            // adds and returns a new component of any concrete Component type.
            if (blank && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                return (T)(object)AddComponent(type);
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        // The object's own component is found even when the object is inactive, as in Unity.
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        // Only objects active in the hierarchy are searched, as in Unity.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                if (!t.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in t.gameObject.components)
                {
                    if (c is T)
                    {
                        return (T)(object)c;
                    }
                }
            }
            return default(T);
        }

        // "X" finds an active object named X. "A/B/C": A is an active object found by name; the part of the path
        // below it that is not there is made as blank children.
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rootOnly = parts[0].Length == 0 && parts.Length > 1;
            string first = rootOnly ? parts[1] : parts[0];
            string rest = string.Join("/", parts, rootOnly ? 2 : 1, parts.Length - (rootOnly ? 2 : 1));
            var candidates = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.name == first && go.activeInHierarchy && (!rootOnly || go.transform.parentTransform == null))
                {
                    candidates.Add(go);
                }
            }
            if (candidates.Count == 0)
            {
                return null;
            }
            if (rest.Length == 0)
            {
                return candidates[0];
            }
            bool inactiveFound = false;
            foreach (GameObject go in candidates)
            {
                Transform existing = go.transform.FindExisting(rest);
                if (existing != null && existing.gameObject.activeInHierarchy)
                {
                    return existing.gameObject;
                }
                inactiveFound |= existing != null;
            }
            if (inactiveFound)
            {
                return null;
            }
            // Unity's Find returns null when the path is not there; here the missing part is made
            // through Transform.Find and returned if it is active.
            GameObject made = candidates[0].transform.Find(rest).gameObject;
            return made.activeInHierarchy ? made : null;
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        // Calls the method of that name (any access level) on every script of this object.
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    Engine.SendMessage((MonoBehaviour)c, methodName, value);
                }
            }
        }
    }
}
