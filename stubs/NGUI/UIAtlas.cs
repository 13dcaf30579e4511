// Stand-in for the NGUI UI kit's UIAtlas: a set of named images (art is not shipped: an atlas is
// a blank placeholder until images are put in its list).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();

    /// <summary>The image of that name, or null where the atlas has none.</summary>
    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        foreach (UISpriteData sprite in spriteList)
        {
            if (sprite != null && sprite.name == name) return sprite;
        }
        return null;
    }
}
