/*
 * Shows a popup where the player picks one reward row and confirms it. Awake gives the list its
 * row count and row builder. InitUI, called by the mediator, stores the data, reloads the list,
 * resets the selection to row 0 and starts an opening scale tween. Rows report clicks through
 * OnSelect, and OnConfirm uses the item with the chosen row. OnClose either closes the window at
 * once or plays the tween backwards, and OnFinish closes the window when the reverse ends.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using System.Linq;

[RequireComponent(typeof(__RegisterMediator))]
[RegisterAttribute(typeof(ChooseItemViewMediator))]
[ContentIDAttribute("choose_item_content")]
public class ChooseItemView : GKContent {
    public UIButton btnConfirm;
    public UILabel lblConfirm;
    public GKListView listView;
    public ChooseItem itemTemplate;
    public UILabel lblTitle;
    public UISprite spTitleBG;
    private GKView.ChooseItemVO chooseItemVO;
    private int itemCount;
    private int selectedIndex; 
    private int preSelectedIndex;
    private bool isReverse;
    private bool playAnim = true;

    void Awake()
    {
        listView.itemForRowAtIndexPath = ItemForRowAtIndexPath;
        listView.numOfRows = GetTotalNum;
    }

    public void InitUI(GKView.ChooseItemVO chooseItemVO)
    {
        this.chooseItemVO = chooseItemVO;//列表数据
        lblTitle.text = I18n.T("common.reward");
		spTitleBG.width = lblTitle.width + 213;
        lblConfirm.text = I18n.T("common.confirm");
        itemCount = this.chooseItemVO.item.valueReward.Length;//选择物品列表数量

        listView.gameObject.SetActive(true);
        listView.ReloadData();

        // Setting the previous index to -1 makes the delayed SelectItem treat row 0 as a new
        // choice, so it marks that row after the list has built its rows.
        preSelectedIndex = -1;
        selectedIndex = 0;
        Invoke("SelectItem", 0.2f);

        if(playAnim)
        {
            PlayAnimation();
        }
    }

    //选中指定序号条目
    void SelectItem()
    {
        // Only the old and new rows are touched, so a row whose index matches neither keeps its
        // current highlight.
        if(selectedIndex != preSelectedIndex)
        {
            foreach(IListItem listItem in listView.ItemList)
            {
                ChooseItem item = listItem as ChooseItem;
                if (item.index == preSelectedIndex)
                {
                    item.selected.SetActive(false);
                }
                else if (item.index == selectedIndex)
                {
                    item.selected.SetActive(true);
                }
            }
            preSelectedIndex = selectedIndex;
        }
    }

    //打开动画
    void PlayAnimation()
    {
        TweenScale ts = window.gameObject.AddComponent<TweenScale>();
        ts.duration = 0.15f;
        ts.from = new Vector3(0.25f, 0.25f, 0.25f);
        ts.to = new Vector3(1f, 1f, 1f);
        EventDelegate ed = new EventDelegate();
        ed.target = this;
		ed.methodName = "OnFinish";
        ts.onFinished.Add(ed);
    }

    public void OnSelect(int index)
    {
        selectedIndex = index;
        SelectItem();
    }

    //点击关闭面板按钮
    public void OnClose()
    {
        if(playAnim)
        {
            // isReverse turns true only when the opening tween finishes, so a close request during
            // that tween returns early and also skips the callback.
            if(!isReverse)
            {
                return;
            }
            window.gameObject.GetComponent<TweenScale>().PlayReverse();
        }
        else
        {
            window.CloseWindow();
        }

        if (chooseItemVO.callback != null)
        {
            chooseItemVO.callback();
        }
    }

    /// <summary>
    /// The same tween fires this twice: first at the end of the opening, then at the end of the
    /// reverse, when the window is closed.
    /// </summary>
    void OnFinish()
    {
        if(!isReverse)
        {
            isReverse = true;
        }
        else
        {
            Dispose();//释放资源
        }
    }

    void Dispose()
    {
        Destroy(window.gameObject.GetComponent<TweenScale>());
        window.CloseWindow();//关闭窗口
    }

    public IListItem ItemForRowAtIndexPath(GKListView listView, int index)
    {
        ChooseItem chooseItem = listView.DequeueReusableItem(ChooseItem.TypeName) as ChooseItem;

        if(chooseItem == null)
        {
            chooseItem = listView.CreateNewItem(itemTemplate) as ChooseItem;
        }

        chooseItem.SetData(chooseItemVO.item.valueReward[index], chooseItemVO.count, index, selectedIndex);

        return chooseItem;
    }

    public int GetTotalNum(GKListView listView)
    {
        return itemCount;
    }

    public void OnConfirm()
    {
        //使用选中的兑换物品
        ItemProxy.Instance.useItem(chooseItemVO.item.id, chooseItemVO.count, selectedIndex+1, true, delegate()
        {   
            OnClose();
        }, delegate() { 
            OnClose();
        });
    }
}
