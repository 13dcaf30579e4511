// Stand-in for the NGUI UI kit's UIFont: a font for labels, either a bitmap font (bmFont's glyphs
// and symbols) or an engine font (dynamicFont) drawn at defaultSize. The shipped fonts are blank
// placeholders.
using System.Collections.Generic;
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public BMFont bmFont = new BMFont();
    public Font dynamicFont;
    public int defaultSize = 16;
    public List<BMSymbol> symbols = new List<BMSymbol>();

    [SerializeField] private Material mMaterial;

    public bool hasSymbols
    {
        get { return symbols.Count > 0; }
    }

    public bool isDynamic
    {
        get { return dynamicFont != null; }
    }

    public Material material
    {
        get
        {
            if (mMaterial == null) mMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
            return mMaterial;
        }
        set { mMaterial = value; }
    }
}
