// Stand-in for the NGUI UI kit's BMFont: the characters of a bitmap font (none in the blank
// placeholder fonts, whose glyphs are not shipped).
using System.Collections.Generic;

[System.Serializable]
public class BMFont
{
    /// <summary>The size in pixels that the glyphs' advances were measured at.</summary>
    public int charSize = 16;
    public List<BMGlyph> glyphs = new List<BMGlyph>();

    /// <summary>The glyph of that character, or null where the font lacks it.</summary>
    public BMGlyph GetGlyph(int index)
    {
        foreach (BMGlyph glyph in glyphs)
        {
            if (glyph != null && glyph.index == index) return glyph;
        }
        return null;
    }
}
