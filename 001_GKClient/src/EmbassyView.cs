/*
 * Shows the reinforcements in the player's city. When the window opens, and again on a recall or
 * an arrival notification, the mediator asks the server for the list and for the capacity. The
 * list comes back as an UPDATE_REINFORCE_LIST notification, and the capacity comes back through a
 * callback. The view reuses its rows from one refresh to the next, so the pool of rows grows but
 * never shrinks. Neither update is applied while the view is inactive in the hierarchy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;

/// <summary>
/// The embassy's reinforcements (the embassy's menu in the city): how much of the city's room for
/// reinforcements they fill (GetReinforceCapacity of the player's own city) and one row a
/// reinforcing ally (EmbassyViewItem). The list comes from the server (CityProxy.SeedEmbassyReinforceList
/// sends UPDATE_REINFORCE_LIST), and again when an ally's march arrives (EmbassyNotification) or
/// one is sent home (RECALL_PLAYER_REINFORCE).
/// </summary>
[ContentID("embassy_content")]
[SELSAVIO.MVC.RegisterAttribute(typeof(EmbassyViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class EmbassyView : GKContent
{
    public UILabel lblCapacity;
    public GameObject empty;
    public UIGrid grid;
    public EmbassyViewItem itemTemplate;

    /// <summary>
    /// Pool of rows. Rows past the current list's count stay hidden until a longer list reuses
    /// them.
    /// </summary>
    private List<EmbassyViewItem> items = new List<EmbassyViewItem>();

    public void SetCapacity(GKView.EmbassyCapacityVO capacity)
    {
        lblCapacity.text = I18n.T("common.reinforcements") + ": " + capacity.usedCapacity.FormatWithComma() + "/" + capacity.totalCapacity.FormatWithComma();
    }

    public void SetData(List<EmbassyReinforceVO> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            // A new row is made only when the list outgrows the pool. For example, with 3 rows and
            // a list of 5, rows 3 and 4 are made; a later list of 2 shows rows 0 and 1 and hides
            // rows 2 to 4.
            if (i == items.Count)
            {
                EmbassyViewItem item = Instantiate(itemTemplate);
                grid.AddChild(item.transform);
                items.Add(item);
            }
            items[i].gameObject.SetActive(true);
            items[i].SetData(list[i]);
        }
        for (int i = list.Count; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
        empty.SetActive(list.Count == 0);
        // Lays the grid out again after rows were shown or hidden.
        grid.Reposition();
    }
}

public class EmbassyViewMediator : GKContentMediator
{
    public const string NAME = "EmbassyViewMediator";

    public EmbassyViewMediator(object viewComponent)
        : base(EmbassyViewMediator.NAME, viewComponent)
    {
    }

    protected override void OnCreate(object data)
    {
        SetTitle(I18n.T("common.reinforcements"));
        // Refresh takes a notification only so it can serve as a handler; it never reads it, so
        // null is fine here.
        Refresh(null);
    }

    private void Refresh(INotification notification)
    {
        NetProxy.Instance.RequestGetReinforceList();
        NetProxy.Instance.GetReinforceCapacity(PlayerProxy.Instance.playerId, 0, (capacity) =>
        {
            // The capacity arrives later, by which time the window may be gone or hidden.
            if (EmbassyView != null && EmbassyView.gameObject.activeInHierarchy)
            {
                EmbassyView.SetCapacity(capacity);
            }
        });
    }

    private void OnUpdateList(INotification notification)
    {
        // A list that arrives while the window is hidden is not kept.
        if (EmbassyView.gameObject.activeInHierarchy)
        {
            EmbassyView.SetData(notification.Obj as List<EmbassyReinforceVO>);
        }
    }

    public override IDictionary<string, Action<INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, Action<INotification>> {
            { "UPDATE_REINFORCE_LIST", OnUpdateList },
            { "RECALL_PLAYER_REINFORCE", Refresh },
            { "EmbassyNotification", Refresh }
        };
    }

    public EmbassyView EmbassyView
    {
        get { return this.ViewComponent as EmbassyView; }
    }
}
