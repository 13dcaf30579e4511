// Stand-in for the GoKit tween library, not the library: its Transform shortcut that tweens a scale
// from the given value back to the one the transform has now.
using UnityEngine;

public static class GoKitTweenExtensions
{
    /// <summary>
    /// Relative: the start is the present scale plus endValue.
    /// </summary>
    public static GoTween scaleFrom(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
    {
        Vector3 now = self.localScale;
        self.localScale = isRelative ? now + endValue : endValue;
        return Go.to(self, duration, new GoTweenConfig().scale(now));
    }
}
