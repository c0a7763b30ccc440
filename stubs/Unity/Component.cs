// Stand-in for Unity 4's Component, Behaviour and MonoBehaviour (enabled, coroutines).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        /// <summary>Unity 4's legacy shortcut: the Animation on this object, or null.</summary>
        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    /// <summary>src switches only widgets and buttons, which have no OnEnable/OnDisable.</summary>
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal bool Live
        {
            get { return this && enabled && gameObject.activeInHierarchy; }
        }

        /// <summary>Awake the first time the object is active, then OnEnable when enabled.</summary>
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Player.Call(this, "Awake", null, false);
            }
            if (Live)
            {
                Player.Call(this, "OnEnable", null, false);
            }
        }

        /// <summary>Runs the routine at once up to its first yield, then on from frame to frame.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the the game object '" + gameObject.name + "' is inactive!");
                co.done = true;
                return co;
            }
            Player.routines.Add(co);
            co.Step();
            return co;
        }
    }
}
