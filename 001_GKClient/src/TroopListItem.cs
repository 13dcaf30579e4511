/*
 * One grid cell for a troop. OnSetItemData fills icon, name, count and level, then re-evaluates
 * whether the troop can be trained, writing CanTrain and TrainTip onto the same TroopVO object
 * that TroopList later reads. Its buttons send the cell index up the hierarchy by message to
 * TroopList, and PlayEffect and StopEffect toggle the worker circle on the training cell.
 */
using UnityEngine;
using SELSAVIO.I18N;
using GKClient;
using System.Collections.Generic;

public class TroopListItem : BaseListItem
{
    public UITexture imgIco;

    public UILabel lblTroopNum;

    public UILabel lblTroopCount;

    public UILabel lblLevel;

    public UIButton btnBuild;

    public UISprite border;

    public WorkerCircle workerCircle;


    /// <summary>
    /// Held as given, so the flags set here are visible to TroopList.
    /// </summary>
    protected TroopVO data;

    public void Awake()
    {

        workerCircle.gameObject.SetActive(false);
    }

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);
        data = obj as TroopVO;
        imgIco.mainTexture = CityProxy.Instance.loadTroopIcoTexture(data);
        lblTroopNum.text = I18n.T(string.Format("troops.{0}.name", data.type_id));
        lblTroopCount.text = ExtraMethods.FormatWithComma(data.totalCount);
        lblLevel.text = Utils.getTroopLevel(data.Level);
        CheckRequirements();
    }

    /// <summary>
    /// Flags reset first, then each required building type passes when any building of that type
    /// reaches the level. The first failure sets the tip from that building's name and level and
    /// stops, so only one requirement is reported; the icon is greyed when training is blocked.
    /// </summary>
    private void CheckRequirements()
    {
        data.CanTrain = true;
        data.TrainTip = string.Empty;
        foreach (var pair in data.require.buildings)
        {
            int key = pair.Key;
            int level = pair.Value;
            bool pass = false;
            List<BuildingVO> vos = data.city.FindBuildingsByType(key);
            if (vos != null)
            {
                BuildingVO buildingVO = vos.Find((b) => { return b.level >= level; });
                if (buildingVO != null)
                {
                    pass = true;
                }
            }

            if (!pass)
            {
                data.CanTrain = false;
                Dictionary<string, object> args = new Dictionary<string, object>();
                args["build"] = I18n.T("building." + ((BuildingConstants)key).ToString().ToLower() + ".name");
                args["level"] = level;
                data.TrainTip = I18n.T("train.buildingreuire", args);
                break;
            }
        }
        if (data.CanTrain)
        {
            ImageEffect.TurnNormal(imgIco);
        }
        else
        {
            ImageEffect.TurnGray(imgIco);
        }
    }

    public TroopVO TroopVO
    {
        get { return this.data; }
    }

    public override void OnStopedList()
    {
        base.OnStopedList();
    }

    public void PlayEffect(Worker worker)
    {
        workerCircle.gameObject.SetActive(true);
        workerCircle.SetWorker(worker);
    }

    public void StopEffect()
    {
        workerCircle.gameObject.SetActive(false); ;
    }

    public virtual void OnInfo()
    {
        // Unity calls the named method on components up the parent chain, which reaches TroopList.
        SendMessageUpwards("OnTroopInfoClick", itemIndex);
    }

    public void OnTrain()
    {
        SendMessageUpwards("OnClickTroopItem", itemIndex);
    }


}
