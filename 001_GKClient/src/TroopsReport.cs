/*
 * Fills the troop-details part of a battle report for either the attacking or the defending side.
 * When the report's troop dictionary has one player, it lists that player's troops in a grid, or a
 * "no troops" label if there are none. With several players, it instead stacks one
 * AllianceReportTroopItem per player under rallys. In both cases the background and border heights
 * come from the content plus 80 units.
 */
using UnityEngine;
using System.Collections.Generic;
using GKClient;
using SELSAVIO;
using SELSAVIO.I18N;

public class TroopsReport : MonoBehaviour
{
    public UILabel lblTitle;
    public AllianceReportTroopItem allianceTemplate;
    public ReportTroopItem itemTemplate;
    public UIGrid grid;
    public GameObject rallys;
    public UISprite bodyBg;
    public UISprite border;
    public UILabel lblNoTroop;
    public bool isRed = false;
    private Dictionary<int, List<ReportTroop>> troopDic;
    private List<ReportTroopItem> items;
    public void Awake()
    {
        lblTitle.text = I18n.T("dialogs.report.troopdetails.title");
    }
    public void SetData(ReportContent report,bool isAttacker)
    {
        lblTitle.text = I18n.T("dialogs.report.troopdetails.title");
        troopDic = report.GetReportTroops(isAttacker);
        List<int> pIds = report.GetPlayerIds(isAttacker);
        List<string> pNames = report.GetPlayerNames(isAttacker);
        // The single-player branch looks up troops by the first id from GetPlayerIds, so that id
        // must be a key of troopDic.
        if (troopDic.Count == 1)
        {
            rallys.gameObject.SetActive(false);
            grid.gameObject.SetActive(true);
            foreach (ReportTroop troopVO in troopDic[pIds[0]])
            {
                ReportTroopItem item = GameObject.Instantiate<ReportTroopItem>(itemTemplate);
                item.SetData(troopVO);
                grid.AddChild(item.transform);
                item.transform.localScale = Vector3.one;
            }
            int cnt = troopDic[pIds[0]].Count;
            if (cnt == 0)
            {
                // An empty list still reserves one cell height for the no-troops label; a
                // cellHeight of 60 gives 60 + 80 = 140.
                cnt = 1;
                lblNoTroop.gameObject.SetActive(true);
                lblNoTroop.text = I18n.T("common.nodefensetroops");
            }
            else
            {
                lblNoTroop.gameObject.SetActive(false);
            }
            bodyBg.height = (int)grid.cellHeight * cnt + 80;
            border.height = bodyBg.height;
        }
        else
        {
            lblNoTroop.gameObject.SetActive(false);
            rallys.gameObject.SetActive(true);
            grid.gameObject.SetActive(false);
            int posY = 0;
            Dictionary<int, int> existDic = new Dictionary<int, int>();
            for (int i = 0; i < pIds.Count; i++)
            {
                List<ReportTroop> troopList = troopDic[pIds[i]];
                // Players with no troops, and ids already placed, are skipped, so each id gets at
                // most one item; pNames is read at the same index as pIds.
                if (troopList.Count > 0 && !existDic.ContainsKey(pIds[i]))
                {
                    existDic.Add(pIds[i], 0);
                    AllianceReportTroopItem item = GameObject.Instantiate<AllianceReportTroopItem>(allianceTemplate);
                    item.setData(pNames[i], isRed, troopList);
                    item.transform.parent = rallys.transform ;
                    item.transform.localPosition = new Vector3(0, -posY, 0);
                    item.transform.localScale = Vector3.one;
                    // Items stack downward by their own ItemHeight with no gap between them.
                    posY += item.ItemHeight;
                }
            }
            bodyBg.height = posY + 80;
            border.height = bodyBg.height;
        }
    }
}
