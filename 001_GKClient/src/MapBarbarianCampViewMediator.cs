/*
 * Mediator for the barbarian camp window. OnCreate looks up the campsite entry for the cell's
 * obj_typeid, parses its troops and common rewards into RewardVOs, sums the troop counts, works
 * out whether the player may attack, and passes all of it to the view. The view's attackHandler is
 * hooked in OnRegister and unhooked in OnRemove, so HandleAttack only fires while the mediator is
 * registered.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using GKClient;
using System.Collections.Generic;
using SELSAVIO.MVC;

/// <summary>
/// 地图野蛮人营地界面
/// </summary>
public class MapBarbarianCampViewMediator : GKContentMediator
{
    public new const string NAME = "MapBarbarianCampViewMediator";

    MapCellVO mapCellVO;

    public MapBarbarianCampViewMediator(object viewComponent)
        : base(NAME, viewComponent)
    {
    }

    public override void OnRegister()
    {
        mapBarbarianCampView.attackHandler += HandleAttack;
        base.OnRegister();
    }

    public override void OnRemove()
    {
        mapBarbarianCampView.attackHandler -= HandleAttack;
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        mapCellVO = data as MapCellVO;
        SetTitle(I18n.T("common.barbariancamp"));
        CampsiteGDS vo = null;
        // When no entry exists for this type id, the view is left unfilled.
        if (GDSManager.Instance.campsiteGDS.TryGetValue(mapCellVO.obj_typeid, out vo))
        {

            int[][] troops = vo.ParseTroops();
            List<RewardVO> rewards = null;

            int[][] commonRewards = vo.ParseCommonRewards();

            rewards = new List<RewardVO>(commonRewards.Length);
            foreach (int[] r in commonRewards)
            {
                object[] obj = Utils.getRewardParseData(r);
                // Flag obj[2] picks an item-backed reward using the ItemVO and description.
                // Otherwise an icon-only reward is built from the icon path, name and count.
                if ((bool)obj[2])
                    rewards.Add(new RewardVO { item = (ItemVO)obj[6], itemDesc = (string)obj[4], itemName = (string)obj[1] });
                else
                    rewards.Add(new RewardVO { item = null, item_ico = (string)obj[0], itemDesc = (string)obj[1], itemName = (string)obj[1], itemCount = (int)obj[3] });
            }



            int totalTrros = 0;
            for (int i = 0; i < troops.Length; i++)
            {
                totalTrros += troops[i][1];
            }

            // Unlocked when the attacked level has reached the level below this camp. For example,
            // attacked level 4 and camp level 5 give 4 >= 4. Alliance camps are always unlocked.
            bool isCanAtk = PlayerProxy.Instance.campsiteAttackedLv >= mapCellVO.level - 1 || mapCellVO.isAllianceCampsite;


            mapBarbarianCampView.SetData(troops, rewards, totalTrros, vo, isCanAtk, mapCellVO);
        }
    }

    /// <summary>
    /// Opens troop selection for an attack march on the stored cell, then closes this window.
    /// </summary>
    void HandleAttack()
    {
        GKFrameManager.Instance.Show("selecttroops", "selecttrooplist", new GKView.MarchVO(MarchSubType.ATTACK, mapCellVO, 0, 0, 0, true), "popbigwindow");
        mapBarbarianCampView.window.CloseWindow();
    }

    public override IDictionary<string, System.Action<INotification>> ListNotificationInterests()
    {
        Dictionary<string, System.Action<INotification>> dictionary = new Dictionary<string, System.Action<INotification>>();

        return dictionary;
    }

    public MapBarbarianCampView mapBarbarianCampView { get { return ViewComponent as MapBarbarianCampView; } }

}
