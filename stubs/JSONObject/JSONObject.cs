// Stand-in for the Unity "JSONObject" script (modified variant with long l, IsValid, StringJson): a JSON value tree with parser and writer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public double n;
    public long l;
    // The number as an int.
    public int n1 { get { return (int)l; } }
    public bool b;

    public JSONObject()
    {
    }

    public JSONObject(Type t)
    {
        type = t;
    }

    public JSONObject(bool v)
    {
        type = Type.BOOL;
        b = v;
    }

    public JSONObject(int v) : this((long)v)
    {
    }

    public JSONObject(long v)
    {
        type = Type.NUMBER;
        l = v;
        n = v;
    }

    public JSONObject(float v) : this(double.Parse(v.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture))
    {
    }

    public JSONObject(double v)
    {
        type = Type.NUMBER;
        n = v;
        l = (long)v;
    }

    // Parses the text when it is JSON; any other text (or text that fails to parse) becomes a STRING value.
    public JSONObject(string text)
    {
        JSONObject parsed = null;
        if (text != null && LooksLikeJson(text))
        {
            parsed = Parse(text);
        }
        if (parsed == null)
        {
            type = Type.STRING;
            str = text ?? string.Empty;
            return;
        }
        type = parsed.type;
        list = parsed.list;
        keys = parsed.keys;
        str = parsed.str;
        n = parsed.n;
        l = parsed.l;
        b = parsed.b;
    }

    public static bool IsValid(JSONObject json)
    {
        return json != null && json.type != Type.NULL;
    }

    public static JSONObject StringJson(string v)
    {
        JSONObject json = new JSONObject(Type.STRING);
        json.str = v ?? string.Empty;
        return json;
    }

    public int Count
    {
        get { return list.Count; }
    }

    /// <summary>
    /// An index at or past Count throws here, as the list does; the JSONObject asset's indexer
    /// returns null for such an index and its setter ignores it.
    /// </summary>
    public JSONObject this[int index]
    {
        get { return list[index]; }
        set { list[index] = value; }
    }

    public JSONObject this[string key]
    {
        get
        {
            if (type != Type.OBJECT)
            {
                return null;
            }
            int index = keys.IndexOf(key);
            return index < 0 ? null : list[index];
        }
        set { SetField(key, value); }
    }

    public bool HasField(string key)
    {
        return type == Type.OBJECT && keys.Contains(key);
    }

    /// <summary>
    /// Here a value that is not NULL keeps its type: an OBJECT gets the new element under its index
    /// as key (two elements gives key "2"), and a null value is stored as a NULL element. The
    /// JSONObject asset instead turns any non-array into an ARRAY and skips null values.
    /// </summary>
    public void Add(JSONObject value)
    {
        if (type == Type.NULL)
        {
            type = Type.ARRAY;
        }
        if (type == Type.OBJECT)
        {
            keys.Add(list.Count.ToString(CultureInfo.InvariantCulture));
        }
        list.Add(value ?? new JSONObject());
    }

    public void Add(int v) { Add(new JSONObject(v)); }
    public void Add(long v) { Add(new JSONObject(v)); }
    public void Add(float v) { Add(new JSONObject(v)); }
    public void Add(double v) { Add(new JSONObject(v)); }
    public void Add(bool v) { Add(new JSONObject(v)); }
    public void Add(string v) { Add(StringJson(v)); }

    /// <summary>
    /// On an ARRAY or a scalar the value is appended with no key and the type stays. The asset
    /// makes the value an OBJECT, keying any array elements by index, and skips null values.
    /// </summary>
    public void AddField(string key, JSONObject value)
    {
        if (type == Type.NULL)
        {
            type = Type.OBJECT;
        }
        if (type == Type.OBJECT)
        {
            keys.Add(key);
        }
        list.Add(value ?? new JSONObject());
    }

    public void AddField(string key, int v) { AddField(key, new JSONObject(v)); }
    public void AddField(string key, long v) { AddField(key, new JSONObject(v)); }
    public void AddField(string key, float v) { AddField(key, new JSONObject(v)); }
    public void AddField(string key, double v) { AddField(key, new JSONObject(v)); }
    public void AddField(string key, bool v) { AddField(key, new JSONObject(v)); }
    public void AddField(string key, string v) { AddField(key, StringJson(v)); }

    public void SetField(string key, JSONObject value)
    {
        int index = type == Type.OBJECT ? keys.IndexOf(key) : -1;
        if (index < 0)
        {
            AddField(key, value);
            return;
        }
        list[index] = value ?? new JSONObject();
    }

    public void SetField(string key, int v) { SetField(key, new JSONObject(v)); }
    public void SetField(string key, long v) { SetField(key, new JSONObject(v)); }
    public void SetField(string key, float v) { SetField(key, new JSONObject(v)); }
    public void SetField(string key, double v) { SetField(key, new JSONObject(v)); }
    public void SetField(string key, bool v) { SetField(key, new JSONObject(v)); }
    public void SetField(string key, string v) { SetField(key, StringJson(v)); }

    // Array element; an index past the end pads the array with NULL values.
    public void SetField(int index, JSONObject value)
    {
        if (type == Type.NULL)
        {
            type = Type.ARRAY;
        }
        while (list.Count <= index)
        {
            Add(new JSONObject());
        }
        list[index] = value ?? new JSONObject();
    }

    /// <summary>
    /// Only the children are removed here; the type and scalar fields stay. The asset's Clear also
    /// resets the value to NULL.
    /// </summary>
    public void Clear()
    {
        list.Clear();
        keys.Clear();
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        Write(sb);
        return sb.ToString();
    }

    private void Write(StringBuilder sb)
    {
        switch (type)
        {
            case Type.STRING:
                WriteString(sb, str);
                break;
            case Type.NUMBER:
                // NaN and infinities are written as null here, while the asset writes them as
                // quoted strings.
                if (double.IsNaN(n) || double.IsInfinity(n))
                {
                    sb.Append("null");
                }
                else if ((double)l == n)
                {
                    sb.Append(l.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    sb.Append(n.ToString("R", CultureInfo.InvariantCulture));
                }
                break;
            case Type.BOOL:
                sb.Append(b ? "true" : "false");
                break;
            case Type.OBJECT:
                sb.Append('{');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(',');
                    }
                    WriteString(sb, keys[i]);
                    sb.Append(':');
                    list[i].Write(sb);
                }
                sb.Append('}');
                break;
            case Type.ARRAY:
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0)
                    {
                        sb.Append(',');
                    }
                    list[i].Write(sb);
                }
                sb.Append(']');
                break;
            default:
                sb.Append("null");
                break;
        }
    }

    private static void WriteString(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s ?? string.Empty)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                default:
                    if (c < 0x20)
                    {
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        sb.Append(c);
                    }
                    break;
            }
        }
        sb.Append('"');
    }

    private static bool LooksLikeJson(string text)
    {
        string t = text.Trim();
        if (t.Length == 0)
        {
            return false;
        }
        char c = t[0];
        return c == '{' || c == '[' || c == '"' || c == '-' || (c >= '0' && c <= '9')
            || t == "true" || t == "false" || t == "null";
    }

    // Whole-text parse; null when the text is not one complete JSON value.
    private static JSONObject Parse(string text)
    {
        int pos = 0;
        try
        {
            JSONObject value = ParseValue(text, ref pos);
            SkipSpace(text, ref pos);
            return pos == text.Length ? value : null;
        }
        catch (FormatException)
        {
            return null;
        }
        catch (IndexOutOfRangeException)
        {
            return null;
        }
        catch (ArgumentException)
        {
            return null;
        }
    }

    private static void SkipSpace(string s, ref int pos)
    {
        while (pos < s.Length && char.IsWhiteSpace(s[pos]))
        {
            pos++;
        }
    }

    private static void Expect(string s, ref int pos, char c)
    {
        SkipSpace(s, ref pos);
        if (pos >= s.Length || s[pos] != c)
        {
            throw new FormatException("expected " + c);
        }
        pos++;
    }

    private static JSONObject ParseValue(string s, ref int pos)
    {
        SkipSpace(s, ref pos);
        char c = s[pos];
        if (c == '{')
        {
            JSONObject obj = new JSONObject(Type.OBJECT);
            pos++;
            SkipSpace(s, ref pos);
            if (s[pos] == '}')
            {
                pos++;
                return obj;
            }
            while (true)
            {
                SkipSpace(s, ref pos);
                if (s[pos] != '"')
                {
                    throw new FormatException("key");
                }
                string key = ParseString(s, ref pos);
                Expect(s, ref pos, ':');
                obj.keys.Add(key);
                obj.list.Add(ParseValue(s, ref pos));
                SkipSpace(s, ref pos);
                if (s[pos] == ',')
                {
                    pos++;
                    continue;
                }
                Expect(s, ref pos, '}');
                return obj;
            }
        }
        if (c == '[')
        {
            JSONObject arr = new JSONObject(Type.ARRAY);
            pos++;
            SkipSpace(s, ref pos);
            if (s[pos] == ']')
            {
                pos++;
                return arr;
            }
            while (true)
            {
                arr.list.Add(ParseValue(s, ref pos));
                SkipSpace(s, ref pos);
                if (s[pos] == ',')
                {
                    pos++;
                    continue;
                }
                Expect(s, ref pos, ']');
                return arr;
            }
        }
        if (c == '"')
        {
            return StringJson(ParseString(s, ref pos));
        }
        if (string.CompareOrdinal(s, pos, "true", 0, 4) == 0)
        {
            pos += 4;
            return new JSONObject(true);
        }
        if (string.CompareOrdinal(s, pos, "false", 0, 5) == 0)
        {
            pos += 5;
            return new JSONObject(false);
        }
        if (string.CompareOrdinal(s, pos, "null", 0, 4) == 0)
        {
            pos += 4;
            return new JSONObject();
        }
        return ParseNumber(s, ref pos);
    }

    private static JSONObject ParseNumber(string s, ref int pos)
    {
        int start = pos;
        bool is_int = true;
        while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0)
        {
            if (s[pos] == '.' || s[pos] == 'e' || s[pos] == 'E')
            {
                is_int = false;
            }
            pos++;
        }
        string num = s.Substring(start, pos - start);
        long lv;
        if (is_int && long.TryParse(num, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out lv))
        {
            return new JSONObject(lv);
        }
        double dv;
        if (num.Length == 0 || !double.TryParse(num, NumberStyles.Float, CultureInfo.InvariantCulture, out dv))
        {
            throw new FormatException("number");
        }
        return new JSONObject(dv);
    }

    private static string ParseString(string s, ref int pos)
    {
        StringBuilder sb = new StringBuilder();
        pos++;
        while (true)
        {
            char c = s[pos++];
            if (c == '"')
            {
                return sb.ToString();
            }
            if (c != '\\')
            {
                sb.Append(c);
                continue;
            }
            c = s[pos++];
            switch (c)
            {
                case 'n': sb.Append('\n'); break;
                case 'r': sb.Append('\r'); break;
                case 't': sb.Append('\t'); break;
                case 'b': sb.Append('\b'); break;
                case 'f': sb.Append('\f'); break;
                case 'u':
                    sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                    pos += 4;
                    break;
                default: sb.Append(c); break;
            }
        }
    }
}
