// Stand-in for the NGUI UI kit's UISprite: an image widget showing one named image of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;

    /// <summary>Takes the size of the image in the atlas, where the atlas holds it.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
        if (sprite == null) return;
        width = sprite.width;
        height = sprite.height;
    }
}
