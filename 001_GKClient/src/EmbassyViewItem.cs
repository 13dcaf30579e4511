/*
 * Shows one ally's reinforcement and, while its openState is set, one troop item per entry of its
 * troops. The items come from a pool cloned from troopTemplate that only grows. SetData fills the
 * labels and rebuilds the troops. A tap flips openState on the VO itself and rebuilds, so the open
 * state stays with the VO when the item is filled again. Sending back builds a Worker holding only
 * the job id and hands it to NetProxy.OnMarchCallBack.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.I18N;

/// <summary>
/// One ally's reinforcement in the embassy (EmbassyView): the ally, how many troops stay, and the
/// button that sends them home. A tap opens or closes the troops (EmbassyReinforceVO.openState),
/// two to a row, one EmbassyVIewLittleItem each.
/// </summary>
public class EmbassyViewItem : MonoBehaviour
{
    public UILabel lblName;
    public UILabel lblTroops;
    public UILabel lblSendBack;
    public UIGrid troopGrid;
    public EmbassyVIewLittleItem troopTemplate;

    private EmbassyReinforceVO vo;
    private List<EmbassyVIewLittleItem> troops = new List<EmbassyVIewLittleItem>();

    public EmbassyReinforceVO VO
    {
        get { return vo; }
    }

    public void SetData(EmbassyReinforceVO vo)
    {
        this.vo = vo;
        lblName.text = vo.player_name;
        lblTroops.text = I18n.T("common.troops") + ": " + vo.TroopNums.FormatWithComma();
        lblSendBack.text = I18n.T("common.return");
        troopTemplate.gameObject.SetActive(false);
        SetTroops();
    }

    private void SetTroops()
    {
        int index = 0;
        if (vo.openState)
        {
            foreach (KeyValuePair<string, int> troop in vo.troops)
            {
                if (index == troops.Count)
                {
                    EmbassyVIewLittleItem item = Instantiate(troopTemplate);
                    troopGrid.AddChild(item.transform);
                    troops.Add(item);
                }
                troops[index].gameObject.SetActive(true);
                // Even indexes form the left column: items 0 and 2 show the divider, items 1 and 3
                // hide it.
                troops[index].setData(troop.Key, troop.Value, index % 2 == 0);
                index++;
            }
        }
        // Pooled items past the last troop, or every item when closed, are hidden, not destroyed.
        for (; index < troops.Count; index++)
        {
            troops[index].gameObject.SetActive(false);
        }
        troopGrid.Reposition();
    }

    public void OnClickItem()
    {
        vo.openState = !vo.openState;
        SetTroops();
    }

    public void OnSendBack()
    {
        GKClient.Worker worker = new GKClient.Worker();
        worker.id = vo.job_id;
        NetProxy.Instance.OnMarchCallBack(worker);
    }
}
