/*
 * Decides for each press whether a drag scrolls the list or moves the item's swipe menu, using the
 * angle of the drag accumulated since the press. OnPress resets the mode and the accumulated
 * delta. The first OnDrag picks Swipe or Table, and later drags keep that choice until the next
 * press. Items without a swipe menu go straight to Table.
 */
using UnityEngine;

/// <summary>
/// GKList内元素继承DragScrollView，主要用于处理水平滑动手势与竖直滑动手势
/// </summary>
public class GKDraggableListItem : UIDragScrollView
{
    public enum Mode : int
    {
        None = 0,
        Swipe = 1,
        Table = 2,
    }

    public ViewListItem item;
    public Mode currentMode = Mode.None;
    public bool isDouble = false;

    /// <summary>
    /// 判断是否进入菜单状态的区分角度阀值
    /// </summary>
    public float angleThreshold = 70.0f;

    /// <summary>
    /// 判断拖动横向与纵向趋势的参考量
    /// </summary>
    private Vector2 totalDelta = Vector2.zero;


    // Monitor presses on the panel
    public void OnPress(bool isPressed)
	{
		if (scrollView && NGUITools.GetActive(this))
		{
			scrollView.Press(isPressed);

			if (UseSwipeMenu)
			{
				// Reset the current mode
				currentMode = Mode.None;
			}
			else
			{
				currentMode = Mode.Table;
			}

            // 重置角度参考量
            totalDelta = Vector2.zero;
		}
	}


	/// <summary>
	/// 继承自DragScrollView，根据手势方向判断响应纵向列表与横向滑动菜单
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
        // 累加拖动变化量
        totalDelta += delta;

        switch(currentMode) 
        {
        case Mode.None: {
                // 通过角度判断拖动趋势，并进入滑动菜单或列表
                float angle = Angle(totalDelta);
                // With the default 70° threshold, a drag of (10, 2) gives about 78.7° and becomes
                // a swipe; isDouble flips the test so drags at or under the threshold swipe
                // instead.
                bool cond = isDouble ? angle <= angleThreshold : angle > angleThreshold;
                if (cond) {
                    currentMode = Mode.Swipe;
                    DragSwipMenu(delta);
                }
                else {
                    currentMode = Mode.Table;
                    DragTable();
                }
                break;
            }

        case Mode.Swipe: {
                DragSwipMenu(delta);
                break;
            }
        case Mode.Table: {
                DragTable();
                break;
            }
        }
	}

    // 角度计算
    private float Angle(Vector2 delta)
    {
        // Gives 0° for a purely vertical drag and 90° for a purely horizontal one, since the
        // absolute values fold every direction into one quadrant.
        return 180.0f / Mathf.PI * (Mathf.Atan2(Mathf.Abs(delta.x), Mathf.Abs(delta.y)));
    }

    /// <summary>
    /// 列表滑动
    /// </summary>
    public virtual void DragTable()
    {
        scrollView.Drag();
    }

    /// <summary>
    /// 侧滑菜单拖动
    /// </summary>
    /// <param name="delta">拖动时的变化量</param>
    public virtual void DragSwipMenu(Vector2 delta) 
    {
        if (item != null)
        {
            item.DragSwipMenu(delta);
        }
    }

    /// <summary>
    /// 是否可以使用侧滑菜单
    /// </summary>
    public bool UseSwipeMenu
    {
        get
        {
            return item != null ? item.UseSwipeMenu : false;
        }
    }
}
