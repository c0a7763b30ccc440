// Stand-in for Unity 4's PlayerPrefs (the int settings that src keeps): kept in the file named by the setting
// GAME_PREFS (default game-prefs.txt), one "key<TAB>value" line per key; every change is written at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game-prefs.txt"; }
        }

        /// <summary>Drops the cache; the next call reads the file again.</summary>
        internal static void Forget()
        {
            values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int i) ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            var text = new StringBuilder();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                text.Append(pair.Key).Append('\t').Append(pair.Value.ToString(CultureInfo.InvariantCulture)).Append('\n');
            }
            File.WriteAllText(FilePath, text.ToString());
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            string[] part = line.Split('\t');
                            values[part[0]] = int.Parse(part[1], CultureInfo.InvariantCulture);
                        }
                    }
                }
                return values;
            }
        }
    }
}
