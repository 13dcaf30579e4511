// Stand-in for the NGUI UI kit's BMGlyph: one character of a bitmap font and how far it moves
// the pen.
[System.Serializable]
public class BMGlyph
{
    public int index;
    public int advance;
}
