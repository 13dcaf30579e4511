/*
 * Collects shared colors in two forms: Unity Color values with channels from 0 to 1, mostly as
 * tint and outline pairs, and six-digit hex strings for text. Some hex strings are already wrapped
 * in square brackets and some are bare, so callers need to know which form they hold.
 */
using UnityEngine;

public class ColorConstants
{
    public const string HEX_BLACK = "242217";
    public const string HEX_GREEN = "9FDCB9";
    /// <summary>
    /// Channels are byte values divided by 255: 0.427450981 × 255 = 109, 0.905882359 × 255 = 231,
    /// 0.376470596 × 255 = 96, so this tint equals hex 6DE760. Each cost state pairs a tint with an
    /// outline.
    /// </summary>
    public static readonly Color COST_GREEN_COLOR_TINT = new Color(0.427450981f, 0.905882359f, 0.376470596f);
    public static readonly Color COST_GREEN_COLOR_OUTLINE = new Color(0.286274523f, 0.258823538f, 0.09019608f);

    public static readonly Color COST_RED_COLOR_TINT = new Color(1f, 0.407843143f, 0.0823529437f);
    /// <summary>
    /// Same channel values as BLUE_COLOR_TIME_OUTLINE below.
    /// </summary>
    public static readonly Color COST_RED_COLOR_OUTLINE = new Color(0.0235294122f, 0.105882354f, 0.07058824f);

    public static readonly Color COST_WHITE_COLOR_TINT = new Color(0.92156863f, 0.9137255f, 0.8980392f);
    public static readonly Color COST_WHITE_COLOR_OUTLINE = new Color(0f, 0f, 0f);

    public static readonly Color BLUE_COLOR_TIME = new Color(0.0f, 0.31764707f, 0.6156863f);
    public static readonly Color BLUE_COLOR_TIME_OUTLINE = new Color(0.0235294122f, 0.105882354f, 0.07058824f);

    public static readonly Color DARK_RED_COLOR = new Color(0.6039216f, 0.1882353f, 0.19607843f);

    public static readonly Color BROWN_COLOR = new Color(0.34117648f, 0.16862746f, 0.0f);

    /// <summary>
    /// Bracketed values can go into text as they are; FONT_BLACK is HEX_BLACK inside brackets.
    /// </summary>
    public const string FONT_BLACK = "[242217]";
    public const string FONT_RED_DARK = "[9D1E0C]";

    public const string FONT_RED = "[9D1E00]";
    public const string FONT_GREEN_DARK = "[2A5E2F]";
    public const string FONT_BLUE_TIME = "[00519D]";
    public const string FONT_BLUE_LIGHT = "[3ABDE1]";
    /// <summary>
    /// This value, FONT_ORANGE_DERK, FONT_GRAY and FONT_YELLOW_LIGHT have no brackets, so callers
    /// must add them; FONT_GREEN_HIGH holds this same hex already wrapped.
    /// </summary>
    public const string FONT_GREEN_LIGHT = "66FF71";
    public const string FONT_ORANGE_DERK = "ff6815";
    public const string FONT_GRAY = "999999";
    public const string FONT_LIGHT_GRAY = "[8FAFC1]";
    public const string FONT_WHITE_GRAY = "[EBE9E5]";
    public const string FONT_YELLOW_LIGHT = "FFF843";
    /// <summary>
    /// FONT_GREEN is HEX_GREEN with brackets added.
    /// </summary>
    public const string FONT_GREEN = "[9FDCB9]";
    public const string FONT_GREEN_HIGH = "[66FF71]";
    public const string FONT_RED_HIGH = "[E12E14]";
    public const string FONT_GREEN_GRAY = "[446044]";
    public const string FONT_RED_GRAY = "[604444]";
}
