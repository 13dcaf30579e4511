/*
 * Shows the alliance help panel: a daily-points label and slider, and a list of help requests laid
 * out two per row. Awake sets the localized texts, hooks the list view's row-count and row-builder
 * callbacks, and clones the help popup. SetData then supplies the points and requests and reloads
 * the list, and GetTotal and GetItem read the shared helps list. Help clicks from either half of a
 * row reach helpHandler through HelpHandler, and the help-all button reaches helpAllHandler;
 * AllianceHelpMediator subscribes both and does the network work.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using GKServer;
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;

[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(AllianceHelpMediator))]
[ContentID("alliance_help_content")]
public class AllianceHelp : GKContent
{
    /// <summary>
    /// Raised by OnHelpAll; if it is null, the click does nothing.
    /// </summary>
    public Action helpAllHandler;

    /// <summary>
    /// Receives the worker id and the clicked button from any row half, so the subscriber can
    /// disable that button while its request runs.
    /// </summary>
    public Action<long, UIButton> helpHandler;

    public UILabel lblDesc;

    [SerializeField]
    public UILabel lblProgress;

    [SerializeField]
    public UISlider slider;

    [SerializeField]
    public GKListView listView;

    [SerializeField]
    public UILabel lblHelpAll;

    [SerializeField]
    public UIButton btnHelpAll;

    /// <summary>
    /// Starts empty so GetTotal reports 0 rows before SetData; SetData then replaces the reference
    /// with the caller's list rather than copying it.
    /// </summary>
    private List<AllianceHelpVO> helps = new List<AllianceHelpVO>();

    [SerializeField]
    public UISprite empty;

    [SerializeField]
    public DoubleAllianceHelpListItem itemTemplate;

    [SerializeField]
    public UIHelpContent helpContent;

    [SerializeField]
    public UIButton lblHelp;

    public void Awake()
    {
        lblDesc.text = I18n.T("dialogs.alliancehelp.desc");
        lblHelpAll.text = I18n.T("common.helpall");
        lblProgress.text = I18n.T("dialogs.alliancehelp.dailyfunds") + ": 0/0";
        empty.gameObject.SetActive(false);
        // The list view asks these two callbacks for its row count and row items every time it
        // reloads.
        listView.itemForRowAtIndexPath = GetItem;
        listView.numOfRows = GetTotal;
        btnHelpAll.gameObject.SetActive(false);

        InitHelpContent();
    }

    public void InitHelpContent()
    {
        // Replaces the serialized template reference with a clone parented under this panel, so
        // from here on helpContent means the clone. Its close callback shows lblHelp again,
        // undoing what OnClickHelp hides.
        helpContent = UnityEngine.Object.Instantiate(helpContent);
        helpContent.transform.parent = transform;
        ExtraMethods.Reset(helpContent.transform);
        helpContent.transform.localPosition = new Vector3(300, -190, 0);
        helpContent.Hide();

        var title = I18n.T("dialogs.alliancehelp.title");
        var content = I18n.T("alliance.help.helpcontent");

        helpContent.SetAttr(title, content, () =>
        {
            lblHelp.gameObject.SetActive(true);
            helpContent.Hide();
        });
    }

    public void SetData(int currPoint, int totalPoint, List<AllianceHelpVO> helpList)
    {
        // Unity objects compare equal to null once destroyed, so a late response that arrives
        // after the panel is gone returns here without touching the widgets.
        if (this.empty == null)
        {
            return;
        }
        lblProgress.text = I18n.T("dialogs.alliancehelp.dailyfunds") + ": " + currPoint + "/" + totalPoint.FormatWithComma();
        // The float cast keeps the fraction: 30 of 120 gives 0.25, where integer division would
        // give 0.
        slider.value = ((float)currPoint) / totalPoint;
        helps = helpList;
        // This local shadows the empty field, which is why the sprite is reached through
        // this.empty below.
        bool empty = helps == null || helps.Count == 0;
        if (empty)
        {
            this.empty.gameObject.SetActive(true);
            listView.gameObject.SetActive(false);
            btnHelpAll.gameObject.SetActive(false);
        }
        else
        {
            this.empty.gameObject.SetActive(false);
            listView.gameObject.SetActive(true);
            listView.ReloadData();
            // Help-all is offered only when at least one request belongs to another player,
            // because the player's own requests have no help button.
            var hasHelp = helps.Find((AllianceHelpVO vo) => { return !vo.isSelf; });
            btnHelpAll.gameObject.SetActive(hasHelp != null);
        }
    }

    private IListItem GetItem(GKListView listView, int index)
    {
        // Handlers are attached only when a new item is created, so a recycled row is not
        // subscribed twice.
        DoubleAllianceHelpListItem item = listView.DequeueReusableItem(DoubleAllianceHelpListItem.TypeName) as DoubleAllianceHelpListItem;
        if (item == null)
        {
            item = listView.CreateNewItem(itemTemplate) as DoubleAllianceHelpListItem;
            item.left.helpHandler += HelpHandler;
            item.right.helpHandler += HelpHandler;
        }
        // Two requests per row: with 5 requests there are ceil(2.5) = 3 rows, and row 2 shows
        // request 4 on the left and hides the right half because index 5 is not below 5.
        var sum = Mathf.CeilToInt(helps.Count / 2f);
        if (index < sum)
        {
            var leftIndex = index * 2;
            item.left.SetData(helps[leftIndex]);
            var rightIndex = index * 2 + 1;
            var hasRight = rightIndex < helps.Count;
            if (hasRight)
            {
                item.right.SetData(helps[rightIndex]);
            }
            item.right.gameObject.SetActive(hasRight);
        }
        return item;
    }

    private void HelpHandler(long workerId, UIButton btnHelp)
    {
        if (helpHandler != null)
        {
            helpHandler(workerId, btnHelp);
        }
    }

    /// <summary>
    /// Uses the same rounding as GetItem, so the row count and the row contents agree.
    /// </summary>
    private int GetTotal(GKListView listView)
    {
        return Mathf.CeilToInt(helps.Count / 2f);
    }

    public void OnHelpAll()
    {
        if (helpAllHandler != null)
        {
            helpAllHandler();
        }
    }

    public void OnClickHelp()
    {
        // Hides the help button while the popup is open; the popup's close callback set in
        // InitHelpContent shows it again.
        lblHelp.gameObject.SetActive(false);
        helpContent.Show();
    }
}
