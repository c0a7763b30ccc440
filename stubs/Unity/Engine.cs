// Stand-in for Unity 4's static services: Time, Input, KeyCode, Screen, Application, Debug, Resources, Handheld,
// and the Android bridge (AndroidJavaObject/Class), which prints its calls (RegPushMsg(true) answers a device id;
// GetContactDatas answers the contacts of contacts.txt).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A fixed step of 1/30 s per frame; real time advances by the same step.</summary>
    public static class Time
    {
        internal static int frameCount;

        public static float deltaTime
        {
            get { return 1f / 30f; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)(frameCount / 30.0); }
        }
    }

    /// <summary>The keys src reads.</summary>
    public enum KeyCode
    {
        Escape = 27,
    }

    /// <summary>What the player's typed commands set; the up/down flags last one frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static bool mouseUp;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        /// <summary>src asks for the left button only.</summary>
        public static bool GetMouseButtonUp(int button)
        {
            return mouseUp;
        }

        internal static void EndFrame()
        {
            keysUp.Clear();
            mouseUp = false;
        }

        internal static void Reset()
        {
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Always 640 x 960, the size the board maths assume.</summary>
    public static class Screen
    {
        public static int width
        {
            get { return 640; }
        }

        public static int height
        {
            get { return 960; }
        }

        /// <summary>Ignored: the stand-in's screen stays 640 x 960.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>From the setting GAME_PLATFORM (a RuntimePlatform name), Android by default.</summary>
        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_PLATFORM"), true, out p) ? p : RuntimePlatform.Android;
            }
        }

        /// <summary>At the end of the frame (at once when no frame is running): see Player.</summary>
        public static void LoadLevel(string name)
        {
            Player.LoadLevel(name);
        }

        public static void OpenURL(string url)
        {
            Player.Out.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Player.Quitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Player.Out.WriteLine(message ?? "Null");
        }
    }

    /// <summary>No assets: a blank placeholder named after the path.</summary>
    public static class Resources
    {
        /// <summary>A blank AudioClip: sounds are the only assets the game loads.</summary>
        public static Object Load(string path)
        {
            return new AudioClip { name = path };
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Player.Out.WriteLine("Handheld.Vibrate");
        }
    }

    /// <summary>The phone's Java side: calls are printed; RegPushMsg(true) answers a device id; GetContactDatas(callback)
    /// sends each contact of contacts.txt as "#N:name#P:number" to that method of the GameObject JavaCallTest.</summary>
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            Player.Out.WriteLine("AndroidJavaObject.Call: " + methodName + "(" + string.Join(", ", args) + ")");
            GameObject target = GameObject.Find("JavaCallTest");
            // Registering for push messages answers the phone's device id.
            if (methodName == "RegPushMsg" && Equals(args[0], true))
            {
                target.SendMessage("SetPushDeviceId", "device-0001");
            }
            if (methodName == "GetContactDatas")
            {
                foreach (Dictionary<string, string> contact in StubData.Records("contacts.txt", "contacts"))
                {
                    target.SendMessage((string)args[0], "#N:" + contact["name"] + "#P:" + contact["number"]);
                }
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }

        /// <summary>src reads only the object field "currentActivity": a new AndroidJavaObject.</summary>
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject();
        }
    }
}
