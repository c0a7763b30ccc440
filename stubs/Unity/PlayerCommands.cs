// Stand-in for the Unity player's input: the typed commands (one a line) that stand for the screen and keys.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Player
    {
        const string Usage = "commands: show | click <Component> <Method> [arg] | type <Component>.<field> <text> | key <KeyCode>"
            + " | press <x> <y> | move <x> <y> | release | wait <seconds> | pause | resume | scene <name> | quit";

        /// <summary>Runs typed commands until quit, Application.Quit or the end of input.</summary>
        public static void Run(TextReader input)
        {
            string line;
            while (!Quitting && (line = input.ReadLine()) != null)
            {
                try
                {
                    Command(line);
                }
                catch (Exception e)
                {
                    Out.WriteLine(e);
                }
            }
        }

        /// <summary>Runs one command; returns what the command itself printed (show's listing, errors).</summary>
        public static string Command(string line)
        {
            var output = new StringWriter();
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float x = 0f, y = 0f;
            KeyCode key;
            bool point = w.Length == 3 && Number(w[1], out x) && Number(w[2], out y);
            switch (w.Length == 0 ? "" : w[0])
            {
                case "":
                    break;
                case "show":
                    Show(output);
                    break;
                case "click" when w.Length == 3 || w.Length == 4:
                    Click(w[1], w[2], w.Length == 4 ? w[3] : null, output);
                    break;
                case "type" when w.Length >= 2 && w[1].Contains('.'):
                    string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                    TypeText(w[1], parts.Length == 3 ? parts[2].Trim() : "", output);
                    break;
                case "key" when w.Length == 2 && Enum.TryParse(w[1], out key):
                    Input.keysUp.Add(key);
                    Frame();
                    break;
                case "press" when point:
                    Input.mousePosition = new Vector3(x + Screen.width / 2, y + Screen.height / 2, 0f);
                    RunFrame(() => Press(x, y));
                    break;
                case "move" when point:
                    Input.mousePosition = new Vector3(x + Screen.width / 2, y + Screen.height / 2, 0f);
                    Frame();
                    break;
                case "release":
                    Input.mouseUp = true;
                    Frame();
                    break;
                case "wait" when w.Length == 2 && Number(w[1], out x):
                    Wait(x);
                    break;
                case "pause":
                case "resume":
                    RunFrame(() => Pause(w[0] == "pause"));
                    break;
                case "scene" when w.Length == 2:
                    Application.LoadLevel(w[1]);
                    Frame();
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    output.WriteLine(Usage);
                    break;
            }
            string text = output.ToString();
            Out.Write(text);
            return text;
        }

        static bool Number(string s, out float value)
        {
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>Every enabled label with text and sprite with a name, of the objects active in the hierarchy.</summary>
        static void Show(TextWriter output)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Show(go.transform, go.name, Vector3.zero, output);
                }
            }
        }

        static void Show(Transform t, string path, Vector3 at, TextWriter output)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            at += t.localPosition;
            string where = path + " (" + Round(at.x) + "," + Round(at.y) + "): ";
            foreach (Component c in t.gameObject.components)
            {
                if (c is UILabel label && label.enabled && !string.IsNullOrEmpty(label.text))
                {
                    output.WriteLine(where + label.text.Replace("\r", "").Replace("\n", "\\n"));
                }
                else if (c is UISprite sprite && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
                {
                    output.WriteLine(where + "[" + sprite.spriteName + "]");
                }
            }
            foreach (Transform child in t)
            {
                Show(child, path + "/" + child.gameObject.name, at, output);
            }
        }

        static int Round(float v)
        {
            return (int)Math.Round(v, MidpointRounding.AwayFromZero);
        }

        /// <summary>The first object active in the hierarchy holding a component of that type name.</summary>
        static Component Holder(string typeName)
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).FirstOrDefault(c => c.GetType().Name == typeName);
        }

        static void Click(string typeName, string methodName, string arg, TextWriter output)
        {
            Component c = Holder(typeName);
            if (c == null)
            {
                output.WriteLine("click: no active " + typeName);
                return;
            }
            MethodInfo m = null;
            for (System.Type t = c.GetType(); m == null && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(mi => mi.Name == methodName && mi.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault();
            }
            if (m == null)
            {
                output.WriteLine("click: " + typeName + " has no method " + methodName + (arg == null ? "()" : "(arg)"));
                return;
            }
            if (arg == null)
            {
                RunFrame(() => c.gameObject.SendMessage(methodName));
                return;
            }
            object value = ToParameter(arg, m.GetParameters()[0].ParameterType);
            RunFrame(() => c.gameObject.SendMessage(methodName, value));
        }

        /// <summary>The argument as the parameter's type; a GameObject is found by its name (active ones first).</summary>
        static object ToParameter(string arg, System.Type type)
        {
            if (type == typeof(GameObject))
            {
                return objects.Where(o => o.name == arg).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
            }
            return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
        }

        static void TypeText(string target, string text, TextWriter output)
        {
            string[] part = target.Split('.');
            Component c = Holder(part[0]);
            FieldInfo f = c?.GetType().GetField(part[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            UIInput input = f?.GetValue(c) as UIInput;
            UISlider slider = f?.GetValue(c) as UISlider;
            float value;
            if (slider != null && Number(text, out value))
            {
                RunFrame(() => slider.sliderValue = value);
                return;
            }
            if (input == null)
            {
                output.WriteLine("type: no UIInput or UISlider " + target);
                return;
            }
            RunFrame(() => input.text = text);
        }

        /// <summary>NGUI's OnPress: the nearest active enabled button message with a function name (and no disabled
        /// UIButton beside it) sends its message.</summary>
        static void Press(float x, float y)
        {
            // Picks the active, enabled UIButtonMessage whose summed local position lies nearest
            // the point, with no collider or bounds test, so a press far from every button still
            // fires the nearest one. NGUI instead raycasts from the camera and sends OnPress to
            // the collider hit under the touch, and nothing when no collider is hit.
            UIButtonMessage best = null;
            float bestDistance = float.MaxValue;
            foreach (GameObject go in objects.Where(o => o.activeInHierarchy).ToArray())
            {
                UIButton button = go.GetComponent<UIButton>();
                UIButtonMessage message = go.GetComponent<UIButtonMessage>();
                // A UIButton on the same object that is not enabled takes the message out of the
                // choice. A message with no UIButton beside it is always a candidate.
                if (message != null && message.enabled && !string.IsNullOrEmpty(message.functionName) && (button == null || button.isEnabled))
                {
                    Vector3 at = Vector3.zero;
                    for (Transform t = go.transform; t != null; t = t.parent)
                    {
                        at += t.localPosition;
                    }
                    float distance = (at.x - x) * (at.x - x) + (at.y - y) * (at.y - y);
                    if (distance < bestDistance)
                    {
                        best = message;
                        bestDistance = distance;
                    }
                }
            }
            if (best != null)
            {
                best.Send();
            }
        }

        static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b && b.gameObject.activeInHierarchy)
                {
                    Call(b, "OnApplicationPause", paused, true);
                }
            }
        }
    }
}
