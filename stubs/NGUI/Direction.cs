// Stand-in for the NGUI UI kit's AnimationOrTween.Direction: which way a tween plays.
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Forward = 1,
    }
}
