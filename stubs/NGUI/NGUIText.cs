// Stand-in for the NGUI UI kit's NGUIText: the text settings of the label being measured and the
// text helpers (colour codes, markup, glyph widths). Nothing is drawn: the widths come from the
// bitmap font's glyphs where it has them, else from the font size (half of it for a narrow
// character, all of it for a wide one).
using UnityEngine;

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
    }

    public enum SymbolStyle
    {
        None,
        Normal,
    }

    public static UIFont bitmapFont;
    /// <summary>The size in pixels that the text is measured at.</summary>
    public static int fontSize = 16;
    /// <summary>How much the font's own measures are scaled to reach fontSize.</summary>
    public static float fontScale = 1f;
    public static float spacingX;
    public static float spacingY;
    public static bool encoding = true;
    public static SymbolStyle symbolStyle = SymbolStyle.Normal;

    /// <summary>Gets the settings ready to measure text.</summary>
    public static void Prepare(string text)
    {
        BMFont bm = bitmapFont != null ? bitmapFont.bmFont : null;
        fontScale = (bm != null && bm.glyphs.Count > 0 && bm.charSize > 0) ? (float)fontSize / bm.charSize : 1f;
    }

    /// <summary>How far character ch moves the pen, or 0 for one that takes no room.</summary>
    public static float GetGlyphWidth(int ch, int prev)
    {
        if (ch < ' ') return 0f;
        BMGlyph glyph = (bitmapFont != null && bitmapFont.bmFont != null) ? bitmapFont.bmFont.GetGlyph(ch) : null;
        if (glyph != null) return glyph.advance * fontScale;
        bool wide = ch >= 0x1100 && !(ch >= 0xFB50 && ch <= 0xFEFF);
        return wide ? fontSize : fontSize * 0.5f;
    }

    /// <summary>The bitmap font's symbol that starts at index, the longest that fits.</summary>
    public static BMSymbol GetSymbol(string text, int index, int textLength)
    {
        if (bitmapFont == null || text == null) return null;
        BMSymbol best = null;
        foreach (BMSymbol symbol in bitmapFont.symbols)
        {
            int len = symbol.length;
            if (len == 0 || index + len > textLength || (best != null && best.length >= len)) continue;
            if (string.CompareOrdinal(text, index, symbol.sequence, 0, len) == 0) best = symbol;
        }
        return best;
    }

    /// <summary>Skips the markup tag at index ([rrggbb], [rrggbbaa], [-], [b], [i], [u], [s] and
    /// their ends, [url=...], [/url]); false, index unchanged, where none starts there.</summary>
    public static bool ParseSymbol(string text, ref int index)
    {
        if (text == null || index >= text.Length || text[index] != '[') return false;
        int close = text.IndexOf(']', index + 1);
        if (close < 0) return false;
        string tag = text.Substring(index + 1, close - index - 1);
        bool known;
        switch (tag)
        {
            case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s": case "/url":
                known = true;
                break;
            default:
                known = tag.StartsWith("url=") || ((tag.Length == 6 || tag.Length == 8) && IsHex(tag));
                break;
        }
        if (!known) return false;
        index = close + 1;
        return true;
    }

    /// <summary>The colour of a hex code "rrggbb" (or "rrggbbaa") starting at offset.</summary>
    public static Color ParseColor(string text, int offset = 0)
    {
        int r = (HexToDecimal(text[offset]) << 4) | HexToDecimal(text[offset + 1]);
        int g = (HexToDecimal(text[offset + 2]) << 4) | HexToDecimal(text[offset + 3]);
        int b = (HexToDecimal(text[offset + 4]) << 4) | HexToDecimal(text[offset + 5]);
        int a = 255;
        if (text.Length >= offset + 8 && IsHex(text.Substring(offset + 6, 2)))
            a = (HexToDecimal(text[offset + 6]) << 4) | HexToDecimal(text[offset + 7]);
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    private static bool IsHex(string s)
    {
        foreach (char c in s)
        {
            if (HexToDecimal(c) < 0) return false;
        }
        return true;
    }

    private static int HexToDecimal(char ch)
    {
        if (ch >= '0' && ch <= '9') return ch - '0';
        if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
        if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
        return -1;
    }
}
