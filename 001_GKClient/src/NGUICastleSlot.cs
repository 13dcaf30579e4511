/*
 * Shows one of forty sprite groups picked by level. Awake maps keys 1 to 40 to the level arrays,
 * and ShowLevel clamps the level, hides the group stored in preIndex, shows the new group, then
 * records it. Repeating the same clamped level changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUICastleSlot : MonoBehaviour
{
    /// <summary>
    /// Every level array must be assigned, because ShowLevel enumerates the chosen array and a null
    /// one would throw.
    /// </summary>
    public UI2DSprite[] level1;
    public UI2DSprite[] level2;
    public UI2DSprite[] level3;
    public UI2DSprite[] level4;
    public UI2DSprite[] level5;
    public UI2DSprite[] level6;
    public UI2DSprite[] level7;
    public UI2DSprite[] level8;
    public UI2DSprite[] level9;
    public UI2DSprite[] level10;

    public UI2DSprite[] level11;
    public UI2DSprite[] level12;
    public UI2DSprite[] level13;
    public UI2DSprite[] level14;
    public UI2DSprite[] level15;
    public UI2DSprite[] level16;
    public UI2DSprite[] level17;
    public UI2DSprite[] level18;
    public UI2DSprite[] level19;
    public UI2DSprite[] level20;

    public UI2DSprite[] level21;
    public UI2DSprite[] level22;
    public UI2DSprite[] level23;
    public UI2DSprite[] level24;
    public UI2DSprite[] level25;
    public UI2DSprite[] level26;
    public UI2DSprite[] level27;
    public UI2DSprite[] level28;
    public UI2DSprite[] level29;
    public UI2DSprite[] level30;

    public UI2DSprite[] level31;
    public UI2DSprite[] level32;
    public UI2DSprite[] level33;
    public UI2DSprite[] level34;
    public UI2DSprite[] level35;
    public UI2DSprite[] level36;
    public UI2DSprite[] level37;
    public UI2DSprite[] level38;
    public UI2DSprite[] level39;
    public UI2DSprite[] level40;

    //下标是从左到右，从下到上
    Dictionary<int, UI2DSprite[]> dic;
    /// <summary>
    /// 0 means no group is shown yet. Clamped levels start at 1, so the first call always counts as
    /// a change.
    /// </summary>
    int preIndex;

    void Awake()
    {
        dic = new Dictionary<int, UI2DSprite[]>()
        {
            {1, level1},
            {2, level2},
            {3, level3},
            {4, level4},
            {5, level5},
            {6, level6},
            {7, level7},
            {8, level8},
            {9, level9},
            {10, level10},

            {11, level11},
            {12, level12},
            {13, level13},
            {14, level14},
            {15, level15},
            {16, level16},
            {17, level17},
            {18, level18},
            {19, level19},
            {20, level20},

            {21, level21},
            {22, level22},
            {23, level23},
            {24, level24},
            {25, level25},
            {26, level26},
            {27, level27},
            {28, level28},
            {29, level29},
            {30, level30},

            {31, level31},
            {32, level32},
            {33, level33},
            {34, level34},
            {35, level35},
            {36, level36},
            {37, level37},
            {38, level38},
            {39, level39},
            {40, level40},
        };
    }

    public void ShowLevel(int level)
    {

        //有可能消失以后再修玩等级出现变化的情况，
        //所以默认出错时，不会导致引用找不到
        if (dic == null) return;

        // Example: ShowLevel(0) shows level1. A later ShowLevel(55) clamps to 40, hides level1,
        // shows level40 and sets preIndex to 40.
        int l = Mathf.Clamp(level, 1, 40);

        bool isNotCurrentLevel = preIndex != l;

        if (preIndex > 0 && isNotCurrentLevel)
        {
            UI2DSprite[] castles = dic[preIndex];

            foreach (var castle in castles)
            {
                // activeSelf checks skip SetActive calls that would change nothing.
                if (castle.gameObject.activeSelf)
                {
                    castle.gameObject.SetActive(false);
                }

            }

        }

        if (isNotCurrentLevel)
        {
            UI2DSprite[] currentCastles = dic[l];

            foreach (var castle in currentCastles)
            {
                if (!castle.gameObject.activeSelf)
                {
                    castle.gameObject.SetActive(true);
                }
            }
            preIndex = l;
        }
    }
}
