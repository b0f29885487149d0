// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: a component forwards to its GameObject;
// a Behaviour can be enabled and disabled (OnEnable/OnDisable); a MonoBehaviour gets Unity's messages (Engine.cs)
// and runs coroutines.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal int serial;   // creation order: Starts run in it

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        internal override string GetName()
        {
            return owner.name;
        }

        internal override void SetName(string value)
        {
            owner.name = value;
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (this is MonoBehaviour)
                {
                    Engine.Refresh((MonoBehaviour)this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;   // Awake has run
        internal bool live;     // OnEnable has run and OnDisable not since
        internal bool started;  // Start has run

        // Runs the routine to its first yield now; the rest runs in the frames after Update (EngineHost.Step).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines)
            {
                if (c.owner == this && c.routine == routine)
                {
                    c.done = true;
                }
            }
        }
    }
}
