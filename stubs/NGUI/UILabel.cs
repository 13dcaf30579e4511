// Stand-in for the NGUI UI kit's UILabel: a text widget. It keeps the text and the text settings
// that the views give it (nothing is drawn); a label that resizes to its text takes the size that
// NGUIText measures.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Outline,
    }

    public enum Overflow
    {
        ShrinkContent,
        ResizeFreely,
        ResizeHeight,
    }

    public Color effectColor = Color.black;
    public Effect effectStyle = Effect.None;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;
    public NGUIText.SymbolStyle symbolStyle = NGUIText.SymbolStyle.Normal;
    public bool supportEncoding = true;
    public bool applyGradient;
    /// <summary>Whether right-to-left text is converted for display (the Arabic version).</summary>
    public bool rtlConvert = true;
    /// <summary>The size in pixels that the text was last measured at.</summary>
    public int mPrintedSize;

    [SerializeField] private string mText = string.Empty;
    [SerializeField] private UIFont mFont;
    [SerializeField] private int mFontSize = 16;
    [SerializeField] private Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] private int mMaxLineCount;
    [SerializeField] private int mSpacingX;
    [SerializeField] private int mSpacingY;

    public string text
    {
        get { return mText; }
        set { mText = value ?? string.Empty; ProcessText(); }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set { mFont = value; ProcessText(); }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = value; ProcessText(); }
    }

    /// <summary>The font's own size where it is an engine font, else the label's size.</summary>
    public int defaultFontSize
    {
        get { return (mFont != null && mFont.isDynamic) ? mFont.defaultSize : mFontSize; }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { mOverflow = value; ProcessText(); }
    }

    /// <summary>The most lines shown; 0 for no limit.</summary>
    public int maxLineCount
    {
        get { return mMaxLineCount; }
        set { mMaxLineCount = value; ProcessText(); }
    }

    public int spacingX
    {
        get { return mSpacingX; }
        set { mSpacingX = value; ProcessText(); }
    }

    public int spacingY
    {
        get { return mSpacingY; }
        set { mSpacingY = value; ProcessText(); }
    }

    public override int width
    {
        get { return mWidth; }
        set { mWidth = value; ProcessText(); }
    }

    /// <summary>Puts this label's settings into NGUIText, to measure its text.</summary>
    public void UpdateNGUIText()
    {
        if (mPrintedSize <= 0) mPrintedSize = Mathf.Abs(mFontSize);
        NGUIText.bitmapFont = mFont;
        NGUIText.fontSize = mPrintedSize;
        NGUIText.spacingX = mSpacingX;
        NGUIText.spacingY = mSpacingY;
        NGUIText.encoding = supportEncoding;
        NGUIText.symbolStyle = symbolStyle;
        NGUIText.Prepare(mText);
    }

    /// <summary>Takes the size of the text where the label resizes to it.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        ProcessText();
    }

    /// <summary>The link ([url=...]) under a point given in world space, or null.</summary>
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        int index = GetCharacterIndexAtPosition(transform.InverseTransformPoint(worldPos));
        if (index < 0) return null;
        int start = mText.LastIndexOf("[url=", index, System.StringComparison.Ordinal);
        if (start < 0) return null;
        int close = mText.IndexOf(']', start);
        int end = mText.IndexOf("[/url]", start, System.StringComparison.Ordinal);
        if (close < 0 || (end >= 0 && end < index)) return null;
        return mText.Substring(start + 5, close - start - 5);
    }

    /// <summary>The index in text of the character at a point in the label's own space, or -1.</summary>
    private int GetCharacterIndexAtPosition(Vector3 local)
    {
        List<List<KeyValuePair<int, float>>> lines = LayOut();
        Vector4 rect = localRect;
        float lineHeight = mPrintedSize + mSpacingY;
        int line = Mathf.FloorToInt((rect.y + rect.w - local.y) / lineHeight);
        if (line < 0 || line >= lines.Count || lines[line].Count == 0) return -1;
        List<KeyValuePair<int, float>> chars = lines[line];
        float lineWidth = chars[chars.Count - 1].Value;
        float x = rect.x;
        if (alignment == NGUIText.Alignment.Center) x += (rect.z - lineWidth) * 0.5f;
        else if (alignment == NGUIText.Alignment.Right) x += rect.z - lineWidth;
        if (local.x < x) return -1;
        foreach (KeyValuePair<int, float> ch in chars)
        {
            if (local.x < x + ch.Value) return ch.Key;
        }
        return -1;
    }

    /// <summary>The text's lines: each character's index in text and where it ends on its line.
    /// Lines break at newlines and, unless the label resizes freely, at its width.</summary>
    private List<List<KeyValuePair<int, float>>> LayOut()
    {
        UpdateNGUIText();
        bool wrap = mOverflow != Overflow.ResizeFreely && mWidth > 0;
        List<List<KeyValuePair<int, float>>> lines = new List<List<KeyValuePair<int, float>>>();
        List<KeyValuePair<int, float>> current = new List<KeyValuePair<int, float>>();
        lines.Add(current);
        float x = 0f;
        for (int i = 0; i < mText.Length; ++i)
        {
            if (supportEncoding && NGUIText.ParseSymbol(mText, ref i)) { --i; continue; }
            char ch = mText[i];
            if (ch == '\n' || (wrap && x > 0f && x + NGUIText.GetGlyphWidth(ch, 0) > mWidth))
            {
                if (mMaxLineCount > 0 && lines.Count >= mMaxLineCount) break;
                current = new List<KeyValuePair<int, float>>();
                lines.Add(current);
                x = 0f;
                if (ch == '\n') continue;
            }
            float w = NGUIText.GetGlyphWidth(ch, 0);
            if (w == 0f) continue;
            x += w + mSpacingX;
            current.Add(new KeyValuePair<int, float>(i, x));
        }
        return lines;
    }

    /// <summary>Measures the text again where the label's size follows it.</summary>
    private void ProcessText()
    {
        mPrintedSize = Mathf.Abs(mFontSize);
        if (mOverflow == Overflow.ShrinkContent) return;
        List<List<KeyValuePair<int, float>>> lines = LayOut();
        if (mOverflow == Overflow.ResizeFreely)
        {
            float widest = 0f;
            foreach (List<KeyValuePair<int, float>> line in lines)
            {
                if (line.Count > 0) widest = Mathf.Max(widest, line[line.Count - 1].Value);
            }
            mWidth = Mathf.Max(Mathf.CeilToInt(widest), 1);
        }
        mHeight = Mathf.Max(Mathf.CeilToInt(lines.Count * mPrintedSize + (lines.Count - 1) * mSpacingY), 1);
    }
}
