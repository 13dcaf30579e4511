/*
 * Displays one map cell tile. Show first hides every fog side renderer and then calls the base
 * Show. DisplayPath builds the tile texture path from the cell type and turns on fog sides for
 * cells on the border of a 0–799 grid. Each side is named by a single-bit flag, and SetSide turns
 * that flag into an index into sides and TEXTURES_POS. Hide clears the sides and returns the
 * object to MapCache's pool. The static tables map six-bit masks to a base tile id, a rotation
 * angle in 60-degree steps, and a mirror list; for example, masks 1, 2, 4, 8, 16 and 32 all map to
 * 16, whose angle is 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GKClient;

/*
 * 格子物体
 * 
 ***/
public class MapTileObj : MapRenderObj
{
    /// <summary>
    /// 迷雾
    /// </summary>
    public List<MeshRenderer> sides;
    //和sides对应
    private readonly float[][] TEXTURES_POS = new float[][]{
        new float[]{ 2, 2, 0.07813f, 0.5314f}, //0正方体上
        new float[]{ 2, 2, 0.07813f, -1.47f}, //1正方体下
        new float[]{ 2, 2, -1.92f, -1f}, //2正方体左
        new float[]{ 2, 2, 0.07813f, 0.5314f}, //3长方体上
        new float[]{ 2, 2, 0.07813f, -1.47f}, //4长方体下
        new float[]{ 2, 2, -1.92f, -1f}, //5长方体左
    };

    public MapTileObj()
        : base()
    {

    }

    /// <summary>
    /// Side renderers are hidden before the base Show so that fog edges left from this pooled
    /// object's previous cell do not carry over; SetPath only ever turns sides on.
    /// </summary>
    public override void Show(MapCellVO vo, int moveState = -1)
    {
        Unload();
        base.Show(vo, moveState);
    }

    protected override void DisplayPath()
    {
        int type = vo.type;
        // The type is split at 1000: for example, 2005 gives category 2 and sub-type 5, and a
        // category in needFillTypes gets a folder from dirDic and a three-digit file name such as
        // 005.
        int _type = type / 1000;
        if (MapConstants.needFillTypes.Contains(_type))
        {
            int _subType = vo.type % 1000;
            string path = MapConstants.dirDic[_type];
            int subType = _subType;
            tilePath = "Textures/Map/tile/" + path + "/" + string.Format("{0:D3}", subType);
        }
        else
        {
            // Other types use the whole type number as the file name, so type 12 gives
            // Textures/Map/tile/12.
            tilePath = "Textures/Map/tile/" + type;
        }
        SetPath();
    }

    /// <summary>
    /// 设置围栏
    /// </summary>
    private void SetPath()
    {
        int x = vo.localX;
        int y = vo.localY;
        // Row parity picks between two side sets for cells on the left border (x 0) and the right
        // border (x 799).
        bool isDouble = y % 2 == 0;

        // Each sideN holds either 0 or one bit flag from 0x20 down to 1, and the flag, not the
        // variable number, picks the renderer, so side0 = 0x20 ends up at sides[5].
        int side0 = 0, side1 = 0, side2 = 0, side3 = 0, side4 = 0, side5 = 0;

        //Left
        bool canLeft = true;
        //Right
        bool canRight = true;

        //Up
        bool canUp = true;
        //Down
        bool canDown = true;

        // The four can flags start true and nothing below changes them, so position alone picks
        // the sides. For example, x = 0, y = 0 sets the flags 0x20, 0x10, 1 and 0x08, turning on
        // sides 5, 4, 0 and 3. Interior cells leave all six flags at 0.
        if (x == 0)
        {
            if (y == 0)
            {
                if (canLeft)
                {
                    side0 = 0x20;
                    side1 = 0x10;
                    side5 = 1;
                }
                if (canRight)
                {
                    side1 = 0x10;
                    side2 = 0x08;
                }
            }
            else if (y == 799)
            {
                if (canLeft)
                {
                    side0 = 0x20;
                }
                if (canDown)
                {
                    side4 = 2;
                    side5 = 1;
                }
            }
            else
            {
                if (canLeft)
                {
                    if (isDouble)
                    {
                        side0 = 0x20;
                        side1 = 0x10;
                        side5 = 1;
                    }
                    else
                    {
                        side0 = 0x20;
                    }
                }
            }
        }
        else if (y == 0)
        {
            if (x == 799)
            {
                if (canRight)
                {
                    side1 = 0x10;
                    side2 = 0x08;
                }
                if (canUp)
                {
                    side3 = 4;
                }
            }
            else
            {
                if (canRight)
                {
                    side1 = 0x10;
                    side2 = 0x08;
                }
            }
        }
        else if (x == 799)
        {
            if (y == 799)
            {
                if (canUp)
                {
                    side2 = 0x08;
                    side3 = 4;
                }
                if (canDown)
                {
                    side4 = 2;
                    side5 = 1;
                }
            }
            else
            {
                if (canUp)
                {
                    if (isDouble)
                    {
                        side3 = 4;
                    }
                    else
                    {
                        side2 = 0x08;
                        side3 = 4;
                        side4 = 2;
                    }
                }
            }
        }
        else if (y == 799 && canDown)
        {
            side4 = 2;
            side5 = 1;
        }

        // SetSide returns early on 0, so calling it for all six values only shows the sides that
        // were set.
        SetSide(side0);
        SetSide(side1);
        SetSide(side2);
        SetSide(side3);
        SetSide(side4);
        SetSide(side5);
    }
    private void SetSide(int index)
    {
        if (index == 0)
        {
            return;
        }

        Color color = new Color(1, 1, 1, 0.58f);
        string path = "Textures/Map/tile/fog/sides";
        // Log base 2 turns the flag into its bit position: 0x20 gives 5, 0x08 gives 3 and 1 gives
        // 0. Only single-bit values give a whole index, and sides needs at least six entries.
        int mIndex = (int)Mathf.Log(index, 2);
        sides[mIndex].gameObject.SetActive(true);//显示
        // The translucent white tint is applied only while the fog texture is not yet in the
        // texture library.
        if (!MapProxy.Instance.textureLib.ContainsKey(path))
        {
            sides[mIndex].material.color = color;
        }
        MapProxy.Instance.setMainTexture(sides[mIndex].material, path);
        setSideMaterial(index, mIndex, sides[mIndex].material);
    }

    private void setSideMaterial(int index, int mIndex, Material material)
    {
        // Each TEXTURES_POS row is read as scale x, scale y, offset x, offset y, chosen by the
        // same bit position as the renderer.
        material.mainTextureOffset = new Vector2(TEXTURES_POS[mIndex][2], TEXTURES_POS[mIndex][3]);
        material.mainTextureScale = new Vector2(TEXTURES_POS[mIndex][0], TEXTURES_POS[mIndex][1]);

    }
    public override void Hide()
    {
        base.Hide();
        Unload();
        // After Unload the object goes back to the pool, where a later Show can reuse it.
        MapCache.Instance.DeSpawn(transform);
    }


    private void Unload()
    {
        foreach (MeshRenderer item in sides)
        {
            if (item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    public void reset()
    {
        // Sets the tile material back to texture 1 and leaves the fog sides as they are.
        MapProxy.Instance.setMainTexture(tile.material, "Textures/Map/tile/1");
    }
    //tile面片图片id列表
    public static Dictionary<int, int> tileLib = new Dictionary<int, int>
    {
	    {1, 16},
	    {2, 16},
	    {4, 16},
	    {8, 16},
	    {16, 16},
	    {32, 16},
	    {3, 6},
	    {6, 6},
	    {12, 6},
	    {24, 6},
	    {48, 6},
	    {33, 6},
	    {5, 20},
	    {10, 20},
	    {20, 20},
	    {40, 20},
	    {17, 20},
	    {34, 20},
	    {7, 14},
	    {14, 14},
	    {28, 14},
	    {56, 14},
	    {49, 14},
	    {35, 14},
	    {9, 9},
	    {18, 9},
	    {36, 9},
	    {11, 25},
	    {22, 25},
	    {44, 25},
	    {25, 25},
	    {50, 25},
	    {37, 25},
	    {19, 25},
	    {38, 25},
	    {13, 25},
	    {26, 25},
	    {52, 25},
	    {41, 25},
	    {15, 51},
	    {30, 51},
	    {60, 51},
	    {57, 51},
	    {51, 51},
	    {39, 51},
	    {23, 23},
	    {46, 23},
	    {29, 23},
	    {58, 23},
	    {53, 23},
	    {43, 23},
	    {27, 27},
	    {54, 27},
	    {45, 27},
	    {21, 21},
	    {42, 21},
	    {31, 59},
	    {62, 59},
	    {61, 59},
	    {59, 59},
	    {55, 59},
	    {47, 59},
	    {63, 63},
	    {0, 0},
    };
    //tile面片需要镜像按顺序变化的角度列表
    public static Dictionary<int, int> tileRotateLib = new Dictionary<int, int>
    {
        {1, -120},{2, 180},{4, 120},{8, 60},{16, 0},{32, -60},//1
        {3, 60},{6, 0},{12, -60},{24, -120},{48, 180},{33, 120},//2
        {5, 120},{10, 60},{20, 0},{40, -60},{17, -120},{34, 180},//3
        {7, 60},{14, 0},{28, -60},{56, -120},{49, 180},{35, 120},//4
        {9, 0},{18, -60},{36, -120},//5
        {11, 180},{22, 120},{44, 60},{25, 0},{50, -60},{37, -120},{19, 180},{38, 120},{13, 60},{26, 0},{52, -60},{41, -120},//6
        {15, -120},{30, 180},{60, 120},{57, 60},{51, 0},{39, -60},//7
        {23, 0},{46, -60},{29, -120},{58, 180},{53, 120},{43, 60},//8
        {27, 0},{54, -60},{45, -120},//9
        {21, 0},{42, -60},//10
        {31, 180},{62, 120},{61, 60},{59, 0},{55, -60},{47, -120},//11
        {63, 0},{0, 0},//12
    };

    //需要镜像翻转的角度
    public static List<int> tileScaleLib = new List<int>
    {
	    19,
	    38,
        13,
        26,
        52,
        41
    };
}
