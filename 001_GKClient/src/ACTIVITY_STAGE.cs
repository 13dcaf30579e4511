/*
 * Holds fixed progress fractions for stage counts four to eight, plus a lookup that picks the
 * table matching a count and falls back to the four-stage table for any other count.
 */
using UnityEngine;

public class ACTIVITY_STAGE
{
    public ACTIVITY_STAGE()
    {
    }

    /// <summary>
    /// Each table has as many entries as its stage count, starts at 0.1, rises at every step and
    /// ends at 1.
    /// </summary>
    public static float[] STAGE_4 = new float[4] { 0.1f, 0.35f, 0.7f, 1f };
    public static float[] STAGE_5 = new float[5] { 0.1f, 0.3f, 0.5f, 0.7f, 1f };
    public static float[] STAGE_6 = new float[6] { 0.1f, 0.25f, 0.4f, 0.55f, 0.7f, 1f };
    public static float[] STAGE_7 = new float[7] { 0.1f, 0.25f, 0.4f, 0.55f, 0.7f, 0.85f, 1f };
    public static float[] STAGE_8 = new float[8] { 0.1f, 0.2f, 0.35f, 0.45f, 0.6f, 0.75f, 0.85f, 1f };

    public static int TOP_UP_ID = 133001;

    /// <summary>
    /// Returns the shared static array itself, not a copy. A count of 3, 9 or 0 reaches the default
    /// branch and gets STAGE_4.
    /// </summary>
    public static float[] GetSegments(int count)
    {
        switch (count)
        {
            case 4:
                return STAGE_4;
            case 5:
                return STAGE_5;
            case 6:
                return STAGE_6;
            case 7:
                return STAGE_7;
            case 8:
                return STAGE_8;
            default:
                return STAGE_4;
        }
    }
}
