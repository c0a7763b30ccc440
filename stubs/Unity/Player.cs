// Stand-in for the Unity player (the host): the frame loop, scene loading, messages by name, and scene building.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A frame: Start for behaviours not yet started, Update for the active enabled ones, coroutines; then at its
    /// end a pending LoadLevel. LoadLevel outside a frame acts at once.
    /// </summary>
    public static partial class Player
    {
        /// <summary>Where Debug.Log, OpenURL and the commands print (Console.Out after Reset).</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>Set by Application.Quit and the quit command.</summary>
        public static bool Quitting;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static string pendingLevel;
        static bool inFrame;

        public static void RegisterScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        /// <summary>Forgets everything: objects (kept ones too), scenes, input, time, coroutines, PlayerPrefs' cache.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            scenes.Clear();
            pendingLevel = null;
            inFrame = false;
            Quitting = false;
            Out = Console.Out;
            Application.loadedLevelName = "";
            Time.frameCount = 0;
            Input.Reset();
            Random.Reset();
            PlayerPrefs.Forget();
            global::FacebookManager.Reset();
        }

        public static void Frame()
        {
            RunFrame(null);
        }

        /// <summary>Frames for that many seconds of game time (at least one).</summary>
        public static void Wait(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.deltaTime - 0.001));
            for (int i = 0; i < frames && !Quitting; i++)
            {
                Frame();
            }
        }

        /// <summary>One frame; input (a command's action) is delivered after Start and before Update, as NGUI's.</summary>
        static void RunFrame(Action input)
        {
            Time.frameCount++;
            inFrame = true;
            try
            {
                MonoBehaviour[] list = behaviours.ToArray();
                foreach (MonoBehaviour b in list)
                {
                    if (!b.started && b.awoken && b.Live)
                    {
                        b.started = true;
                        Call(b, "Start", null, false);
                    }
                }
                input?.Invoke();
                foreach (MonoBehaviour b in list)
                {
                    if (b.started && b.Live)
                    {
                        Call(b, "Update", null, false);
                    }
                }
                foreach (Coroutine co in routines.ToArray())
                {
                    if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                    {
                        co.done = true;
                    }
                    else if (co.startFrame != Time.frameCount)
                    {
                        co.Step();
                    }
                }
                routines.RemoveAll(co => co.done);
            }
            finally
            {
                inFrame = false;
                Input.EndFrame();
            }
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadNow(level);
            }
        }

        internal static void LoadLevel(string name)
        {
            pendingLevel = name;
            if (!inFrame)
            {
                EndOfFrame();
            }
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad (prefabs stay), then runs the scene's builder.</summary>
        static void LoadNow(string level)
        {
            Action builder;
            if (!scenes.TryGetValue(level, out builder))
            {
                Debug.Log("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keep && !go.isPrefab)
                {
                    go.DestroyNow();
                }
            }
            Application.loadedLevelName = level;
            builder();
        }

        /// <summary>
        /// Calls b's method of that name (private and inherited ones too) with no argument or with value. False when
        /// b has no such method.
        /// </summary>
        internal static bool Call(MonoBehaviour b, string name, object value, bool hasValue)
        {
            MethodInfo m = Method(b.GetType(), name, value, hasValue);
            if (m == null)
            {
                return false;
            }
            m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
            return true;
        }

        static MethodInfo Method(Type type, string name, object value, bool hasValue)
        {
            MethodInfo[] found;
            if (!methods.TryGetValue((type, name), out found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != typeof(Object); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && m.GetParameters().Length <= 1));
                }
                methods[(type, name)] = found = list.ToArray();
            }
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] p = m.GetParameters();
                if (hasValue && p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)))
                {
                    return m;
                }
            }
            return found.FirstOrDefault(m => m.GetParameters().Length == 0);
        }

        /// <summary>
        /// Places a component as a Unity scene would: a new inactive object (under parent), T added, every null
        /// public field of a Unity/NGUI component type given a new child object of that type named after the field;
        /// then, when active, the object is activated so Awake runs. With active false the caller sets the other
        /// fields (arrays, project components) and calls SetActive(true).
        /// </summary>
        public static T Place<T>(string name, GameObject parent = null, bool active = true) where T : Component
        {
            var go = new GameObject(name);
            go.activeSelf = false;
            if (parent != null)
            {
                go.transform.Attach(parent.transform);
            }
            T c = (T)Part(go, typeof(T));
            if (active)
            {
                go.SetActive(true);
            }
            return c;
        }

        /// <summary>A prefab built as Place builds (never awake, updated or shown), to clone with NGUITools.AddChild.</summary>
        public static T Prefab<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.isPrefab = true;
            return (T)Part(go, typeof(T));
        }

        static Component Part(GameObject go, Type type)
        {
            Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Component).Assembly && !t.IsAbstract && f.GetValue(c) == null)
                {
                    var child = new GameObject(f.Name);
                    child.transform.Attach(go.transform);
                    f.SetValue(c, Part(child, t));
                }
            }
            return c;
        }
    }
}
