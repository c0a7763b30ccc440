// Reads the small data files of the phone stand-ins (facebook.txt, contacts.txt), copied beside the program:
// '#' starts a comment, "[section]" starts a kind of record, and a record is one line of key=value fields
// separated by '|'.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    internal static class StubData
    {
        /// <summary>The records of one section of the file, in file order, each field in line order.</summary>
        internal static List<Dictionary<string, string>> Records(string file, string section)
        {
            List<Dictionary<string, string>> records = new List<Dictionary<string, string>>();
            string current = null;
            foreach (string raw in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, file)))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#')
                {
                    continue;
                }
                if (line[0] == '[')
                {
                    current = line.Trim('[', ']');
                    continue;
                }
                if (current != section)
                {
                    continue;
                }
                Dictionary<string, string> record = new Dictionary<string, string>();
                foreach (string field in line.Split('|'))
                {
                    int eq = field.IndexOf('=');
                    record[field.Substring(0, eq)] = field.Substring(eq + 1);
                }
                records.Add(record);
            }
            return records;
        }
    }
}
