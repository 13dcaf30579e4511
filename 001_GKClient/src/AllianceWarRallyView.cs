using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.I18N;
using GKServer;

/// <summary>
/// A rally's details, opened with the rally (AllianceWarItemVO) from a row of the alliance war list
/// (AllianceWarView) or from the chrome's rally bar (ChromeMediator): its row on top and its slots
/// below, one AllianceWarRallyItem each (a member, whose troops a tap shows; an open slot, where a
/// tap joins the rally with troops; a locked slot, which a tap unlocks with the rally warrant). The
/// slots send their taps and their new heights up (SendMessageUpwards).
/// </summary>
[ContentID("alliancewarrallyview_content")]
[SELSAVIO.MVC.RegisterAttribute(typeof(AllianceWarRallyViewMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceWarRallyView : GKContent
{
    public AllianceWarItem rallyItem;
    public Transform slotGroup;
    public AllianceWarRallyItem slotTemplate;

    private AllianceWarItemVO vo;
    private List<AllianceWarRallyItem> slots = new List<AllianceWarRallyItem>();

    public void SetData(AllianceWarItemVO vo)
    {
        this.vo = vo;
        rallyItem.initData(vo);
        vo.SortMembers();
        List<AllianceWaryRallyItemVO> members = vo.Rally_Members;
        for (int i = 0; i < members.Count; i++)
        {
            if (i == slots.Count)
            {
                AllianceWarRallyItem slot = Instantiate(slotTemplate);
                slot.transform.parent = slotGroup;
                slot.transform.Reset();
                slots.Add(slot);
            }
            slots[i].gameObject.SetActive(true);
            slots[i].initData(members[i].member, members[i].slot, members[i].status, members[i].isAttack);
        }
        for (int i = members.Count; i < slots.Count; i++)
        {
            slots[i].gameObject.SetActive(false);
        }
        refreshAllianceWarListTransform();
    }

    /// <summary>
    /// Stacks the shown slots, each below the last by its height (an opened member is taller).
    /// </summary>
    public void refreshAllianceWarListTransform()
    {
        float y = 0;
        foreach (AllianceWarRallyItem slot in slots)
        {
            if (slot.gameObject.activeSelf)
            {
                slot.transform.localPosition = new Vector3(0, -y, 0);
                y += slot.getHeight();
            }
        }
    }

    /// <summary>
    /// A member's march has arrived: the rally comes again from the server.
    /// </summary>
    public void refreshRallyList()
    {
        NetProxy.Instance.OnGetHallofwarRallyList();
    }

    /// <summary>
    /// The rally as the server's last rally list holds it (the same leader and times, or the same
    /// defended target); none when it is over.
    /// </summary>
    public AllianceWarItemVO FindRally(HallofwarRallyListResponseVO response)
    {
        if (vo.isAttack && response.rally_attack != null)
        {
            RallyAttackVO rally = response.rally_attack.Find(r => r.a_player_id == vo.a_player_id && r.a_rally_start == vo.a_rally_start && r.a_rally_end == vo.a_rally_end);
            if (rally != null)
            {
                AllianceWarAttackItemVO found = new AllianceWarAttackItemVO();
                found.Seed(rally);
                return found;
            }
        }
        else if (!vo.isAttack && response.rally_defend != null)
        {
            RallyDefendVO rally = response.rally_defend.Find(r => r.d_obj_id == vo.d_obj_id);
            if (rally != null)
            {
                AllianceWarDefendItemVO found = new AllianceWarDefendItemVO();
                found.Seed(rally);
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// An open slot: a player for whom a slot is kept may always join, others while a slot is free.
    /// The troops march to the leader's city, at most what the rally still holds.
    /// </summary>
    public void clickUnlockItem()
    {
        if (vo.isSpecial || vo.leftSlot > 0)
        {
            GKClient.MapCellVO cell = new GKClient.MapCellVO();
            cell.localX = vo.a_x;
            cell.localY = vo.a_y;
            cell.obj_type = (int)MapTypeConstants.CITY;
            cell.obj_id = vo.a_city_id;
            cell.playerId = vo.a_player_id;
            cell.playerName = vo.a_player_name;
            int maximum = Mathf.Max(vo.GetCapacity() - vo.GetTroopCount(), 0);
            GKView.MarchVO march = new GKView.MarchVO(MarchSubType.RALLY_JOIN, cell, maximum, 0, vo.rallyJobID, true);
            march.target_alliance_id = vo.a_alliance_id;
            GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", march, "popbigwindow");
        }
        else
        {
            GKAlert.Show(I18n.T("alert.notice.rally.slot.notforyou"), I18n.T("common.notice"), GKClient.ALERT_LEVEL.NOTICE, 2, string.Empty, null, null, string.Empty);
        }
    }

    /// <summary>
    /// A locked slot: the rally warrant unlocks it, for the player or for the other members.
    /// </summary>
    public void clickLockedItem()
    {
        RallyAttackLockedItem lockItem = new RallyAttackLockedItem();
        lockItem.checkbox1Label = "unlock.for.myself";
        lockItem.checkbox2Label = "unlock.for.othermembers";
        lockItem.rallyVO = vo;
        lockItem.callback = (response) =>
        {
            if (response.player_resource != null)
            {
                PlayerProxy.Instance.SeedResource(response.player_resource);
            }
            if (response.item != null)
            {
                ItemProxy.Instance.ChangePlayerItems(response.item);
            }
            vo.SeedUnlockSlot(response);
            if (this != null && gameObject.activeInHierarchy)
            {
                SetData(vo);
            }
        };
        QuickWindow.instance.Show("getanduse_item_content", new GetAndUseItemData(new int[] { ItemProxy.ID_RALLY_WARRANT }, lockItem));
    }
}

public class AllianceWarRallyViewMediator : GKContentMediator
{
    public const string NAME = "AllianceWarRallyViewMediator";

    public AllianceWarRallyViewMediator(object viewComponent)
        : base(AllianceWarRallyViewMediator.NAME, viewComponent)
    {
    }

    protected override void OnCreate(object data)
    {
        AllianceWarItemVO vo = data as AllianceWarItemVO;
        SetTitle(vo.title);
        AllianceWarRallyView.SetData(vo);
    }

    /// <summary>
    /// The rally list came again: the rally shown as it now stands.
    /// </summary>
    private void OnUpdateRally(SELSAVIO.MVC.INotification notification)
    {
        AllianceWarItemVO vo = AllianceProxy.Instance.RallyListResponse == null ? null : AllianceWarRallyView.FindRally(AllianceProxy.Instance.RallyListResponse);
        if (vo != null && AllianceWarRallyView.gameObject.activeInHierarchy)
        {
            AllianceWarRallyView.SetData(vo);
        }
    }

    public override IDictionary<string, System.Action<SELSAVIO.MVC.INotification>> ListNotificationInterests()
    {
        return new Dictionary<string, System.Action<SELSAVIO.MVC.INotification>> {
            { "update_rally_notification", OnUpdateRally }
        };
    }

    public AllianceWarRallyView AllianceWarRallyView
    {
        get { return this.ViewComponent as AllianceWarRallyView; }
    }
}
