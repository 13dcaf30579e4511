using UnityEngine;

/*
 * 地图选中时，做的缩放动画
 * 
 * 
 ***/
public class MapSelectAnim : MonoBehaviour
{
    public float time = 0.3f;
    public float scale = 1.2f;
    public float alpha = 0.1f;
    public float delay = 0.2f;
    private GoTween _tween;
    void OnEnable()
    {
        // Iterations of -1 makes the scale and alpha tween loop for as long as the object stays enabled;
        // a new tween is started on each enable.
        _tween = Go.to(transform, time, new GoTweenConfig().scale(scale).materialColor(new Color(1, 1, 1, alpha), "_Color").setEaseType(GoEaseType.Linear).setIterations(-1));
    }

    void OnDisable()
    {
        if (_tween != null)
        {
            Go.removeTween(_tween);
            _tween = null;
        }
    }
}
