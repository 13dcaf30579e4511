/*
 * Covers the camera view with a grid of water tiles and scrolls it without end by moving the far
 * row or column over to the side the camera approaches. play builds the grid once, sized from the
 * screen times ScaleMax. Init, or Goto, then centres the manager under the camera and lays the
 * tiles out. updateWaterPosition checks whether a grid corner or edge point projects inside the
 * camera's viewport rect and recycles tiles toward it.
 */
using UnityEngine;

public class MapWaterManager : MonoBehaviour
{
    public Camera curCamera;
    public GameObject waterItem;
    private int WIDTH = 800;
    private int HEIGHT = 800;
    /// <summary>
    /// The array is indexed [row, column], with row 0 at the highest z and column 0 at the lowest x
    /// as Init lays them out; every shift keeps this order so the corner lookups stay correct.
    /// </summary>
    private Transform[,] waterTransforms;
    private int row;
    private int col;

    public void play(float ScaleMax)
    {
        // The grid is built only on the first call, so a later call with a different ScaleMax
        // keeps the old size.
        if (waterTransforms == null)
        {
            // Tile size in world units comes from the template's x and z scale, truncated to int.
            WIDTH = (int)waterItem.transform.localScale.x;
            HEIGHT = (int)waterItem.transform.localScale.z;

            //创建 长方向
            int screenWidth = 1334;
            int screenHeigth = 750;
            if (ScreenInfo.IsFullScreen)
            {
                screenWidth = ScreenInfo.currDesignWidth;
            }

            // One extra column or row is added whenever one fewer would not cover the span.
            // Example: WIDTH 800, ScaleMax 1 and width 1334 give ceil(1.67) = 2, and 800 < 1334
            // makes col 3; height 750 gives row 1, then 2.
            col = Mathf.CeilToInt(screenWidth * ScaleMax / WIDTH);
            if ( (col - 1) * WIDTH < screenWidth * ScaleMax )
            {
                col++;
            }
            row = Mathf.CeilToInt(screenHeigth * ScaleMax / HEIGHT);
            if ( (row - 1) * HEIGHT < screenHeigth * ScaleMax )
            {
                row++;
            }
            waterTransforms = new Transform[row, col];
            for (int i = 0; i < row; i++ )
            {
                for ( int j = 0; j < col; j++ )
                {
                    Transform trans = Instantiate(waterItem).transform;
                    trans.parent = transform;
                    trans.localRotation = Quaternion.identity;
                    trans.gameObject.name = (i * col + j).ToString();
                    trans.gameObject.SetActive(true);
                    waterTransforms[i, j] = trans;
                }
            }
        }
    }

    public void stop()
    {
        
    }

    /// <summary>
    /// Needs play first, since it reads waterTransforms. Tiles are centred on the manager: with row
    /// 2, col 3 and size 800, z runs 400 and -400, and x runs -800, 0 and 800.
    /// </summary>
    public void Init()
    {
        InitPosition();
        float x;
        float z = (row - 1) / 2f * HEIGHT;
        for (int i = 0; i < row; i++)
        {
            x = -(col - 1) / 2f * WIDTH;
            for (int j = 0; j < col; j++)
            {
                Vector3 pos = waterTransforms[i, j].localPosition;
                pos.x = x;
                pos.z = z;
                waterTransforms[i, j].localPosition = pos;
                x += WIDTH;
            }
            z -= HEIGHT;
        }
    }

    public void InitPosition()
    {
        Vector3 pos = curCamera.transform.position;
        // The water plane sits at y = -8 under the camera's x and z.
        pos.y = -8f;
        transform.position = pos;
    }

    public void Goto()
    {
        Init();
    }

    public void updateWaterPosition()
    {
        // Checks run in a fixed order and the first hit returns, so each call moves at most one
        // row and one column: corners come first (row and column), then edge points level with the
        // camera (one row or one column).
        Rect rect = curCamera.rect;
        Vector3 leftTop = leftTopPosition();
        Vector3 rightTop = rightTopPosition();
        Vector3 leftBottom = leftBottomPosition();
        Vector3 rightBottom = rightBottomPosition();

        // A corner inside the viewport rect means that edge of the grid is in view, so the
        // opposite row and column are moved over to that side.
        Vector3 leftTopV = curCamera.WorldToViewportPoint(leftTop);
        bool isleftTopIn = isPosInRect(leftTopV, rect);
        if (isleftTopIn)//如果经过左上
        {
            bottomToTop();
            rightToLeft();
            return;
        }
        Vector3 rightTopV = curCamera.WorldToViewportPoint(rightTop);
        bool isRightTopIn = isPosInRect(rightTopV, rect);
        if (isRightTopIn)//如果经过右上
        {
            bottomToTop();
            leftToRight();
            return;
        }
        Vector3 leftBottomV = curCamera.WorldToViewportPoint(leftBottom);
        bool isLeftBottomIn = isPosInRect(leftBottomV, rect);
        if (isLeftBottomIn)//如果经过左下
        {
            topToBottom();
            rightToLeft();
            return;
        }
        Vector3 rightBottomV = curCamera.WorldToViewportPoint(rightBottom);
        bool isRightBottomIn = isPosInRect(rightBottomV, rect);
        if (isRightBottomIn)//如果经过右下
        {
            topToBottom();
            leftToRight();
            return;
        }
        Vector3 cameraPoint = curCamera.transform.position;
        // Each edge point takes the camera's x or z together with the grid's outer edge, e.g. the
        // top point is (camera x, 0, top z).
        Vector3 upPointTemp = new Vector3(cameraPoint.x, 0, leftTop.z);
        Vector3 upPoint = curCamera.WorldToViewportPoint(upPointTemp);
        bool isIn = isPosInRect(upPoint, rect);
        if (isIn)//如果经过上
        {
            bottomToTop();
            return;
        }
        Vector3 leftPointTemp = new Vector3(leftTop.x, 0, cameraPoint.z);
        Vector3 leftPoint = curCamera.WorldToViewportPoint(leftPointTemp);
        bool islIn = isPosInRect(leftPoint, rect);
        if (islIn)//如果经过左
        {
            rightToLeft();
            return;
        }
        Vector3 rightPointTemp = new Vector3(rightTop.x, 0, cameraPoint.z);
        Vector3 rightPoint = curCamera.WorldToViewportPoint(rightPointTemp);
        bool isiIn = isPosInRect(rightPoint, rect);
        if (isiIn)//如果经过右
        {
            leftToRight();
            return;
        }
        Vector3 downPointTemp = new Vector3(cameraPoint.x, 0, leftBottom.z);
        Vector3 downPoint = curCamera.WorldToViewportPoint(downPointTemp);
        bool isoIn = isPosInRect(downPoint, rect);
        if (isoIn)//如果经过下
        {
            topToBottom();
            return;
        }
    }

    /// <summary>
    /// 左上角的世界坐标
    /// </summary>
    /// <returns></returns>
    private Vector3 leftTopPosition()
    {
        // An outer corner is the corner tile's centre moved by half a tile; WIDTH >> 1 halves in
        // integers, so an odd size of 801 gives 400.
        Vector3 pos = waterTransforms[0, 0].position;
        pos.x -= WIDTH >> 1;
        pos.y = 0;
        pos.z += HEIGHT >> 1;
        return pos;
    }
    private Vector3 rightTopPosition()
    {
        Vector3 pos = waterTransforms[0, col-1].position;
        pos.x += WIDTH >> 1;
        pos.y = 0;
        pos.z += HEIGHT >> 1;
        return pos;
    }
    private Vector3 leftBottomPosition()
    {
        Vector3 pos = waterTransforms[row-1, 0].position;
        pos.x -= WIDTH >> 1;
        pos.y = 0;
        pos.z -= HEIGHT >> 1;
        return pos;
    }
    private Vector3 rightBottomPosition()
    {
        Vector3 pos = waterTransforms[row-1, col-1].position;
        pos.x += WIDTH >> 1;
        pos.y = 0;
        pos.z -= HEIGHT >> 1;
        return pos;
    }

    private bool isPosInRect( Vector3 position, Rect rect)
    {
        // Comparisons are strict, so a point exactly on the rect border does not count as inside.
        return position.x > rect.xMin && position.x < rect.xMax && position.y > rect.yMin && position.y < rect.yMax;
    }

    private void bottomToTop()
    {
        // The bottom row is saved, the other rows move one index down, and the saved row goes to
        // index 0 and is lifted by HEIGHT * row; with 2 rows of 800 that is +1600 on z, one tile
        // above the old top.
        Transform[] waters = new Transform[col];
        for (int j = 0; j < col; j++)
        {
            waters[j] = waterTransforms[row-1, j];
        }

        for (int i = row-1; i > 0; i--)
        {
            for (int j = 0; j < col; j++)
            {
                waterTransforms[i, j] = waterTransforms[i-1, j];
            }
        }
        for (int j = 0; j < col; j++)
        {
            waterTransforms[0, j] = waters[j];
            Vector3 pos = waterTransforms[0, j].position;
            pos.z += HEIGHT * row;
            waterTransforms[0, j].position = pos;
        }
    }
    private void topToBottom()
    {
        // Mirror of bottomToTop: the top row goes to the last index and moves down by HEIGHT *
        // row.
        Transform[] waters = new Transform[col];
        for (int j = 0; j < col; j++)
        {
            waters[j] = waterTransforms[0, j];
        }

        for (int i = 0; i < row-1; i++)
        {
            for (int j = 0; j < col; j++)
            {
                waterTransforms[i, j] = waterTransforms[i+1, j];
            }
        }
        for (int j = 0; j < col; j++)
        {
            waterTransforms[row-1, j] = waters[j];
            Vector3 pos = waterTransforms[row-1, j].position;
            pos.z -= HEIGHT * row;
            waterTransforms[row-1, j].position = pos;
        }
    }
    private void rightToLeft()
    {
        // The rightmost column becomes column 0 and moves left by WIDTH * col, e.g. -2400 on x for
        // 3 columns of 800.
        Transform[] waters = new Transform[row];
        for (int j = 0; j < row; j++)
        {
            waters[j] = waterTransforms[j, col-1];
        }

        for (int i = 0; i < row; i++)
        {
            for (int j = col - 1; j > 0; j--)
            {
                waterTransforms[i, j] = waterTransforms[i, j-1];
            }
        }
        for (int j = 0; j < row; j++)
        {
            waterTransforms[j, 0] = waters[j];
            Vector3 pos = waterTransforms[j, 0].position;
            pos.x -= WIDTH * col;
            waterTransforms[j, 0].position = pos;
        }
    }
    private void leftToRight()
    {
        // The leftmost column becomes the last column and moves right by WIDTH * col.
        Transform[] waters = new Transform[row];
        for (int j = 0; j < row; j++)
        {
            waters[j] = waterTransforms[j, 0];
        }

        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col - 1; j++)
            {
                waterTransforms[i, j] = waterTransforms[i, j+1];
            }
        }
        for (int j = 0; j < row; j++)
        {
            waterTransforms[j, col-1] = waters[j];
            Vector3 pos = waterTransforms[j, col-1].position;
            pos.x += WIDTH * col;
            waterTransforms[j, col-1].position = pos;
        }
    }
}
