// Part of the stand-in game/web server (stubs/GameServer): one record of its data file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GameServer
{
    /// <summary>
    /// One line of data.txt: fields "key=value" separated by '|'. Missing keys read as "" or 0.
    /// The file: '#' comments, "[section]" headers, then one record per line.
    /// </summary>
    public class Record : Dictionary<string, string>
    {
        public string Str(string key)
        {
            string v;
            return TryGetValue(key, out v) ? v : string.Empty;
        }

        public int Int(string key)
        {
            int n;
            return int.TryParse(Str(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
        }

        public long Long(string key)
        {
            long n;
            return long.TryParse(Str(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
        }

        public void Set(string key, object value)
        {
            this[key] = System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static Dictionary<string, List<Record>> Load(string path)
        {
            Dictionary<string, List<Record>> sections = new Dictionary<string, List<Record>>();
            List<Record> current = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line.StartsWith("["))
                {
                    current = sections[line.Trim('[', ']')] = new List<Record>();
                    continue;
                }
                Record r = new Record();
                foreach (string field in line.Split('|'))
                {
                    int eq = field.IndexOf('=');
                    r[field.Substring(0, eq)] = field.Substring(eq + 1);
                }
                current.Add(r);
            }
            return sections;
        }
    }
}
