/*
 * Displays the fog-tower build panel for one tower value object. SetData stores the object, then
 * fills the owned/max counter and march time, disables March once the count reaches the maximum,
 * and passes the cost data to the cost widget. Awake must run first: it swaps the cost prefab
 * reference for a live clone under content, and SetData reads that clone's position and background
 * to compute the scroll height. The shadow component pulls its geometry through three delegates
 * bound in Awake. Button clicks are raised as events carrying the stored tower object, so they
 * only carry data after SetData.
 */
using UnityEngine;
using System;

[ContentID("build_fog_tower_content")]
[SELSAVIO.MVC.Register(typeof(BuildFogTowerMediator))]
[RequireComponent (typeof(__RegisterMediator))]
public class BuildFogTower : GKContent
{
    /// <summary>
    /// 材料
    /// </summary>
    public BuildCost cost;

    /// <summary>
    /// 要塞列表按钮
    /// </summary>
    public UIButton btntowerList;

    /// <summary>
    /// Towers 文字标签
    /// </summary>
    public UILabel lbltowerList;

    /// <summary>
    /// 当前拥有的要塞数量提示 文本标签
    /// </summary>
    public UILabel lbltowerNumber;

    /// <summary>
    /// March 按钮
    /// </summary>
    public UIButton btnMarch;

    /// <summary>
    /// March 文本标签
    /// </summary>
    public UILabel lblMarch;

    /// <summary>
    /// 行军时间 文本标签
    /// </summary>
    public UILabel lblMarchTime;

    /// <summary>
    /// 时间ICO
    /// </summary>
    public UISprite icoTime;

    /// <summary>
    /// 时间容器
    /// </summary>
    public UISprite timeContainer;

    public UILabel lblMax;
    public UILabel lblEffect;

    public BuildEffect effect;

    public BuildInfoEffect infoEffect;

    public GKListViewShadow shadow;

    public GameObject content;

    /// <summary>
    /// 中间 + 底部高度
    /// </summary>
    private float height;

    public event Action<GKView.MapTowerVO> OnOpenTowerListHandler;

    public event Action<GKView.MapTowerVO> OnMarchHandler;
    
    private GKView.MapTowerVO towerVO;
    
    public void Awake()
    {
        // Instantiate returns a clone, and it overwrites the field, so from here on cost refers to
        // the scene copy and every later SetData call updates that copy rather than the prefab.
        cost = Instantiate(cost);
        cost.transform.parent = content.transform;
        cost.transform.Reset();
        // Fixed offset inside content; SetData derives height from this y, so changing it also
        // changes the height reported to the shadow.
        cost.transform.localPosition = new Vector3(15f, -193f, 0f);

        lbltowerList.text = SELSAVIO.I18N.I18n.T("common.towerlist");
        lblMarch.text = SELSAVIO.I18N.I18n.T("common.march");
        
        // The shadow calls these methods whenever it updates, so it always reads current positions
        // rather than values captured here.
        this.shadow.GetTopItemY = GetTopItemY;
        this.shadow.GetBottomItemY = GetBottomItemY;
        this.shadow.GetBottomItemHeight = GetBottomHeight;
    }

    /// <summary>
    /// 显示 要塞图
    /// </summary>
    /// <param name="vo"></param>
    public void SetData(GKView.MapTowerVO vo)
    {
        towerVO = vo;

        InitUI();
        // Runs after InitUI, which has already written the march-time text into lblMarchTime.
        Utils.ConnectLabelAndIco(timeContainer.width, icoTime, lblMarchTime ,5);
        
        lblEffect.gameObject.SetActive(false);
        effect.gameObject.SetActive(false);

        infoEffect.SetData(towerVO);

        cost.SetData(towerVO.cost);

        // The cost sits below content's origin, so its negated y plus its background height gives
        // the space used. For example, y = -193 and a background height of 120 give 193 + 120 =
        // 313.
        height = -cost.transform.localPosition.y + cost.bg.height;
        
        // Called after height is set, because the shadow reads it back through GetBottomHeight.
        this.shadow.UpdateShadow();
    }

    private void InitUI()
    {
        // The comparison uses >=, so a count equal to the maximum, such as 3 of 3, already
        // disables marching. lblMax is cleared only in this branch; the else branch leaves its
        // text as it was.
        if (towerVO.count >= towerVO.maxCount)
        {
            //已经达到最大上限
            Utils.disabledButton(btnMarch);
            lblMax.text = string.Empty;
        }
        else
        {
            Utils.enabledButton(btnMarch);
        }

        // Produces the localized "own" text followed by a count such as ": 2/5".
        this.lbltowerNumber.text = SELSAVIO.I18N.I18n.T("common.youown") + ": " + towerVO.count.ToString() + "/" + towerVO.maxCount;
        lblMarchTime.text = GetMarchTime();
    }

    public void UpdateCost()
    {
        cost.SetData(towerVO.cost);
    }

    /// <summary>
    /// 获取行军时间
    /// </summary>
    /// <returns></returns>
    private string GetMarchTime()
    {
        // Reads the first two entries of pos as the tower's map position, so pos must hold at
        // least two values. The proxy returns a duration, which Formatter turns into display text.
        return Formatter.FormatTime(MarchProxy.Instance.GetBuildFogMarchTime(towerVO.pos[0], towerVO.pos[1]));
    }

    /// <summary>
    /// Both the top and bottom callbacks return content's local y, so the shadow gets the same
    /// reference point for each edge.
    /// </summary>
    private float GetTopItemY ()
    {
        return content.transform.localPosition.y;
    }

    private float GetBottomItemY ()
    {
        return content.transform.localPosition.y;
    }

    private float GetBottomHeight ()
    {
        return height;
    }

    public void OnOpenTowerList()
    {
        // The null check lets the button fire even when no mediator has subscribed.
        if (OnOpenTowerListHandler != null) {
            OnOpenTowerListHandler (towerVO);
        }
    }

    public void OnMarch()
    {
        if (OnMarchHandler != null) {
            OnMarchHandler (towerVO);
        }
    }
}
