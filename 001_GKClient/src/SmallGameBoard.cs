/*
 * Shows the list of small games as a scrolling board. initData copies
 * SmallGameProxy.Instance.GameGdsList into the inherited datas list and reloads listView. The list
 * then asks ItemForRowAtIndexPath for each row, which gives a SmallGameBoardItem the row's
 * MonsterGameGDS, its index and a depth one above the drag panel. A row click arrives at
 * clickSmallGameBoardItem, which opens small_game_content with that record. A help panel is cloned
 * in Awake and swaps visibility with the help button.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKClient;

[RequireComponent(typeof(__RegisterMediator))]
[RegisterAttribute(typeof(SmallGameBoardMediator))]
[ContentIDAttribute("small_game_board_content")]
public class SmallGameBoard: BaseListView
{
    [SerializeField]
    public UILabel lblEnergyValue;

	//	帮助
	public UIHelpContent helpContent;

	public UIButton lblHelp;

    public new void Awake()
    {
        base.Awake();
        // datas must exist before initData or ItemForRowAtIndexPath index into it.
        datas = new List<GKClientVO>();
        InitHelpContent();
    }

    ////	初始化帮助
    public void InitHelpContent()
	{
        // Replaces the serialized reference with a clone parented under this board, so later Show
        // and Hide calls act on the clone.
        helpContent = (UIHelpContent)Instantiate(helpContent);
        helpContent.transform.parent = this.transform;
        helpContent.transform.Reset();
        helpContent.transform.localPosition = new Vector3(300, -190, 0);
        helpContent.Hide();
        // The close callback shows the help button again, undoing what OnClickHelp hid.
        helpContent.SetAttr(SELSAVIO.I18N.I18n.T("dialogs.cavemonster.title"), SELSAVIO.I18N.I18n.T("smallgame.help.content"), () =>
		{
            lblHelp.gameObject.SetActive(true);
            helpContent.Hide();
        });
	}

    /// <summary>
    /// Clears datas and refills it; the board mediator calls clearData first on create,
    /// and the info-update path calls this directly.
    /// </summary>
    public void initData()
    {
        initUI();        
        setEnergyValue();
        List<MonsterGameGDS> gdsList = SmallGameProxy.Instance.GameGdsList;
        // Cleared before the refill so repeated calls from notifications do not stack duplicate
        // rows.
        datas.Clear();
        foreach (MonsterGameGDS gds in gdsList)
        {
            datas.Add(gds);
        }
        listView.ResetPosition();
        listView.ReloadData();
    }

    public void setEnergyValue()
    {
        lblEnergyValue.text = SmallGameProxy.Instance.swords.FormatWithComma();
    }
    public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
    { 
        SmallGameBoardItem item = base.ItemForRowAtIndexPath(listView, index) as SmallGameBoardItem;
        // The row's nested reward list is drawn one depth above this board's drag panel.
        item.initData(datas[index] as MonsterGameGDS, index, listView.dragPanel.panel.depth + 1);
        return item;
    }

    public void clickSmallGameBoardItem(MonsterGameGDS vo)
    {
        window.ShowContent("small_game_content", vo);
    }

    public void OnClickHelp()
	{
        lblHelp.gameObject.SetActive(false);
        helpContent.Show();
	}
}
