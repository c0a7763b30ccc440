using System.Collections;
using System.Text;

/// <summary>
//  ResultLoggerToUILabel.cs: writes a graph answer to a label, one "key: value" line per value, and walks it
//  for FacebookMain: the name of each nested table (CallBackFromResultLoggerHashtable, and the outer name
//  again when the table ends) and each key and value (CallBackFromResultLogger).
/// </summary>

public class ResultLoggerToUILabel
{
    public static UILabel ulMsg;

    public static void logObject(object result)
    {
        StringBuilder sb = new StringBuilder();
        FacebookMain.Instance.CallBackFromResultLoggerHashtable(string.Empty);
        logValue(result, string.Empty, sb);
        ulMsg.text = sb.ToString().TrimEnd('\n');
    }

    static void logValue(object value, string szTableName, StringBuilder sb)
    {
        IDictionary table  = value as IDictionary;
        IList       list   = value as IList;
        if (table != null)
        {
            foreach (DictionaryEntry entry in table)
            {
                string key = entry.Key.ToString();
                if (entry.Value is IDictionary || entry.Value is IList)
                {
                    FacebookMain.Instance.CallBackFromResultLoggerHashtable(key);
                    logValue(entry.Value, key, sb);
                    FacebookMain.Instance.CallBackFromResultLoggerHashtable(szTableName);
                }
                else
                {
                    string text = System.Convert.ToString(entry.Value);
                    sb.Append(key).Append(": ").Append(text).Append('\n');
                    FacebookMain.Instance.CallBackFromResultLogger(key, text);
                }
            }
        }
        else if (list != null)
        {
            foreach (object item in list)
            {
                logValue(item, szTableName, sb);
            }
        }
        else if (value != null)
        {
            sb.Append(value.ToString()).Append('\n');
        }
    }
}
