// Stand-in for NGUI: NGUIText, text measuring with a rough fixed-width metric (wide glyphs = fontSize, others = half).
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
        Justified,
    }

    public static int fontSize = 16;
    public static float spacingX = 0f;
    public static float spacingY = 0f;
    public static int rectWidth = 1000000;
    public static int rectHeight = 1000000;
    public static int maxLines = 0;
    public static bool encoding = true;

    static readonly Regex s_symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bius]|/?sub|/?sup|/?c|url=[^\]]*|/url)\]");

    // removes the [rrggbb], [-], [b]... markup
    public static string StripSymbols(string text)
    {
        return string.IsNullOrEmpty(text) ? text : s_symbols.Replace(text, "");
    }

    public static string EncodeColor(Color c)
    {
        int r = Mathf.RoundToInt(Mathf.Clamp01(c.r) * 255f);
        int g = Mathf.RoundToInt(Mathf.Clamp01(c.g) * 255f);
        int b = Mathf.RoundToInt(Mathf.Clamp01(c.b) * 255f);
        return r.ToString("X2") + g.ToString("X2") + b.ToString("X2");
    }

    public static float GetGlyphWidth(char ch)
    {
        bool wide = ch >= 0x1100 && (ch <= 0x115f || (ch >= 0x2e80 && ch <= 0xa4cf) || (ch >= 0xac00 && ch <= 0xd7a3)
            || (ch >= 0xf900 && ch <= 0xfaff) || (ch >= 0xfe30 && ch <= 0xfe4f) || (ch >= 0xff00 && ch <= 0xff60) || (ch >= 0xffe0 && ch <= 0xffe6));
        return (wide ? fontSize : fontSize * 0.5f) + spacingX;
    }

    static float LineWidth(string line)
    {
        float w = 0f;
        foreach (char ch in line)
        {
            w += GetGlyphWidth(ch);
        }
        return w;
    }

    // wraps at rectWidth (at the last space when there is one); false when maxLines cut the text
    public static bool WrapText(string text, out string finalText)
    {
        StringBuilder sb = new StringBuilder();
        bool fits = true;
        int lines = 0;
        // Markup is removed from finalText whatever encoding is set to; NGUI's WrapText keeps the
        // [rrggbb]-style tags in the wrapped text and only leaves them out of the measured width.
        string[] paragraphs = StripSymbols(text ?? "").Replace("\r", "").Replace("\\n", "\n").Split('\n');
        foreach (string para in paragraphs)
        {
            string rest = para;
            do
            {
                int cut = rest.Length;
                float w = 0f;
                for (int i = 0; i < rest.Length; ++i)
                {
                    w += GetGlyphWidth(rest[i]);
                    if (w > rectWidth && i > 0)
                    {
                        int space = rest.LastIndexOf(' ', i);
                        cut = space > 0 ? space : i;
                        break;
                    }
                }
                // Only maxLines limits the line count here and rectHeight is never read; NGUI's
                // WrapText also stops once the lines no longer fit in rectHeight.
                if (maxLines > 0 && lines == maxLines)
                {
                    fits = false;
                    break;
                }
                if (lines > 0)
                {
                    sb.Append('\n');
                }
                sb.Append(rest.Substring(0, cut).TrimEnd(' '));
                ++lines;
                rest = rest.Substring(cut).TrimStart(' ');
            }
            while (rest.Length > 0);
            if (!fits)
            {
                break;
            }
        }
        finalText = sb.ToString();
        return fits;
    }

    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return Vector2.zero;
        }
        string wrapped;
        WrapText(text, out wrapped);
        string[] lines = wrapped.Split('\n');
        float w = 0f;
        foreach (string line in lines)
        {
            w = Mathf.Max(w, LineWidth(line) - spacingX);
        }
        return new Vector2(w, lines.Length * (fontSize + spacingY) - spacingY);
    }
}
