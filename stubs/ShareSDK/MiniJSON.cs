// Stand-in for ShareSDK's MiniJSON (not the SDK's own): encodes tables, lists, strings, numbers,
// booleans and null as JSON.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace cn.sharesdk.unity3d
{
    public static class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            StringBuilder b = new StringBuilder();
            Encode(json, b);
            return b.ToString();
        }

        static void Encode(object value, StringBuilder b)
        {
            if (value == null) b.Append("null");
            else if (value is bool flag) b.Append(flag ? "true" : "false");
            else if (value is IDictionary table)
            {
                string sep = "";
                b.Append('{');
                foreach (DictionaryEntry e in table)
                {
                    b.Append(sep);
                    Encode(e.Key.ToString(), b);
                    b.Append(':');
                    Encode(e.Value, b);
                    sep = ",";
                }
                b.Append('}');
            }
            else if (value is IList list)
            {
                b.Append('[');
                for (int i = 0; i < list.Count; i++) { if (i > 0) b.Append(','); Encode(list[i], b); }
                b.Append(']');
            }
            else if (value is string || value is char || !(value is IConvertible))
            {
                b.Append('"');
                foreach (char c in value.ToString())
                {
                    if (c == '"' || c == '\\') b.Append('\\').Append(c);
                    else if (c < ' ') b.AppendFormat("\\u{0:x4}", (int)c);
                    else b.Append(c);
                }
                b.Append('"');
            }
            else b.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
