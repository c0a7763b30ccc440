// Stand-in for Unity 4's GameObject: components, activation (Awake/OnEnable/OnDisable), SendMessage, destruction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        internal bool keep;         // DontDestroyOnLoad
        internal bool isPrefab;     // Player.Prefab: never active, never updated or shown

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Player.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return ActiveChain && !transform.root.gameObject.isPrefab && !destroyed; }
        }

        /// <summary>Active itself and through its parents (a prefab's own flag aside).</summary>
        internal bool ActiveChain
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.ActiveChain); }
        }

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                bool was = activeInHierarchy;
                activeSelf = value;
                ActiveChanged(was);
            }
        }

        /// <summary>The first object of that name that is active in the hierarchy.</summary>
        public static GameObject Find(string name)
        {
            // The whole name is compared only; Unity's Find also takes a path such as "a/b" and
            // walks the hierarchy along it.
            return Player.objects.Find(go => go.name == name && go.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            if (c is MonoBehaviour b && activeInHierarchy)
            {
                b.Wake();
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>As Unity 4: this object and its children, depth first, active ones only.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found) where T : Component
        {
            if (ActiveChain)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children)
                {
                    child.gameObject.Collect(found);
                }
            }
        }

        public void SendMessage(string methodName)
        {
            Send(methodName, null, false, true);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, value, true, true);
        }

        /// <summary>Calls the method by name on every MonoBehaviour here (as Unity, none on an inactive object).</summary>
        internal void Send(string methodName, object value, bool hasValue, bool requireReceiver)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && b)
                {
                    received |= Player.Call(b, methodName, value, hasValue);
                }
            }
            if (!received && requireReceiver)
            {
                // Unity reports a missing receiver as an error; this stub only logs it with
                // Debug.Log.
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Player.behaviours.Add(b);
            }
            return c;
        }

        internal void ActiveChanged(bool was)
        {
            bool now = activeInHierarchy;
            if (now && !was)
            {
                Activate();
            }
            else if (was && !now)
            {
                Deactivate();
            }
        }

        /// <summary>Awake (first time) and OnEnable for this object and its active children.</summary>
        internal void Activate()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && activeInHierarchy)
                {
                    b.Wake();
                }
            }
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf && activeInHierarchy)
                {
                    child.gameObject.Activate();
                }
            }
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken && b.enabled)
                {
                    Player.Call(b, "OnDisable", null, false);
                }
            }
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Deactivate();
                }
            }
        }

        internal void DestroyNow()
        {
            if (!destroyed)
            {
                bool active = activeInHierarchy;
                transform.Attach(null);
                DestroyTree(active);
            }
        }

        void DestroyTree(bool active)
        {
            // Only OnDisable is called on the way out; Unity also sends OnDestroy to each
            // destroyed behaviour that had awoken.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken && active && b.enabled)
                {
                    Player.Call(b, "OnDisable", null, false);
                }
            }
            foreach (Transform child in transform)
            {
                child.gameObject.DestroyTree(active && child.gameObject.activeSelf);
            }
            destroyed = true;
            foreach (Component c in components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour b)
                {
                    Player.behaviours.Remove(b);
                }
            }
            Player.objects.Remove(this);
        }
    }
}
