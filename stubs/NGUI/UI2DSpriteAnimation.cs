// Stand-in for the NGUI UI kit's UI2DSpriteAnimation: a frame animation of a 2D sprite widget,
// stepping through its frames at framerate while it plays (the frames' art is not shipped).
using UnityEngine;

public class UI2DSpriteAnimation : MonoBehaviour
{
    public int framerate = 20;
    public int frameCount;
    public bool loop = true;

    private bool mPlaying;
    private int mIndex;
    private float mUpdate;

    public bool isPlaying
    {
        get { return mPlaying; }
    }

    /// <summary>The frame shown now.</summary>
    public int frameIndex
    {
        get { return mIndex; }
    }

    public void Play()
    {
        mPlaying = true;
        mUpdate = 0f;
    }

    public void Pause()
    {
        mPlaying = false;
    }

    protected virtual void Update()
    {
        if (!mPlaying || frameCount <= 0 || framerate <= 0) return;
        mUpdate += Time.deltaTime;
        float step = 1f / framerate;
        while (mPlaying && mUpdate >= step)
        {
            mUpdate -= step;
            if (mIndex + 1 < frameCount) ++mIndex;
            else if (loop) mIndex = 0;
            else mPlaying = false;
        }
    }
}
