/*
 * Decides once, on the first read of IsFullScreen, whether the screen is wider than about 1.933:1.
 * If so, it recomputes notchHeight and the current design size; otherwise those statics keep their
 * initial values. Example: a 2436x1125 screen gives notchHeight 261, height 1334*1125/2175 = 690
 * and width 1000500/690 = 1450, which are exactly the initial values.
 */
using UnityEngine;

public class ScreenInfo
{
    public const int DESIGN_WIDHT = 1334;
    public const int DESIGN_HEIGHT = 750;
    public static int notchHeight = 261;

    public static int currDesignWidth = 1450;
    public static int currDesignHeight = 690;

    private static bool _isInit = false;
    private static bool _isFullScreen = false;
    public static bool IsFullScreen
    {
        get
        {
            if (_isInit == false)
            {
                Debug.Log("Check Full Screen, ScreenWidth: " + Screen.width + ", ScreenHeight: " + Screen.height);
                float ruleScreenRatio = 19.33f / 10;
                float ratio = Screen.width * 1.0f / Screen.height;
                if (ratio > ruleScreenRatio)
                {//宽大于高
                    notchHeight = (int)(Screen.width - ruleScreenRatio * Screen.height);//刘海高
                    currDesignHeight = DESIGN_WIDHT * Screen.height / (Screen.width - notchHeight);//减去刘海获得实际渲染高
                    // 1000500 equals DESIGN_WIDHT * DESIGN_HEIGHT (1334 * 750), and the integer
                    // division truncates.
                    currDesignWidth = 1000500 / currDesignHeight;//保持设计分辨率面积获得宽
                    _isFullScreen = true;
                    Debug.Log("Check Full Screen, Result True, DesignWidth: " + currDesignWidth + ", DesignHeight: " + currDesignHeight + ", NotchHeight:" + notchHeight);
                }
                else
                {
                    _isFullScreen = false;
                    Debug.Log("Check Full Screen, Result False");
                }
                _isInit = true;
            }
            return _isFullScreen;
        }
    }
}
