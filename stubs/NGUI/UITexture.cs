// Stand-in for the NGUI UI kit's UITexture: an image widget showing a whole texture (or the part
// of it that uvRect selects) with an optional material.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    [SerializeField] private Material mMaterial;
    [SerializeField] private Shader mShader;

    /// <summary>The shader it is drawn with (also its material's, where it has one).</summary>
    public Shader shader
    {
        get { return mMaterial != null ? mMaterial.shader : mShader; }
        set
        {
            mShader = value;
            if (mMaterial != null) mMaterial.shader = value;
        }
    }

    public override Material material
    {
        get { return mMaterial; }
        set { mMaterial = value; }
    }

    /// <summary>Takes the size of the part of the texture shown.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mainTexture == null) return;
        width = Mathf.RoundToInt(mainTexture.width * uvRect.width);
        height = Mathf.RoundToInt(mainTexture.height * uvRect.height);
    }
}
