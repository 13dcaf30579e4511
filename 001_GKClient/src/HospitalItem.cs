/*
 * A grid cell for choosing how many wounded troops of one type to cure. setData fills the cell
 * from a HospitalTroopVO and keeps that object. The input field, the minus and plus buttons and
 * the slider all write cure_count on it directly, clamped against hold_count. After each change
 * the label and input are refreshed and a "cureTroopCountChange" message is sent up the hierarchy.
 */
using System;

using UnityEngine;

using SELSAVIO;

using GKClient;



public class HospitalItem : GridItem
{
    public UILabel lbTroopName;
    public UILabel lbCureCount;
    public UILabel lblLevel;
    //士兵的等级
    public UISprite lblLevelBg;
    public UIInput countInput;
    public UISlider sliderTroopCountSelect;
    public GameObject disableMask;

    private GKClient.HospitalTroopVO troopVo;

    public override void initUI(Transform parent)
    {
        base.initUI(parent);
        transform.parent = parent;
        ExtraMethods.Reset(transform);
    }

    public void setData(Transform parent, GKClientVO clientVO, bool isDisable)
    {
        gameObject.SetActive(true);
        transform.parent = parent;
        troopVo = (GKClient.HospitalTroopVO)clientVO;
        gameObject.name = troopVo.type_id.ToString();
        // The slider position is the cured fraction, so 30 of 120 gives 0.25.
        sliderTroopCountSelect.value = troopVo.cure_count / (float)troopVo.hold_count;
        // Id is the troop type, which HospitalListGridItem uses as its lookup key.
        Id = troopVo.type_id;
        setIco(CityProxy.Instance.loadTroopIcoTexture(troopVo.troopVO));
        setLbTroopName();
        setLbCureCount();
        lblLevel.text = Utils.getTroopLevel(troopVo.Level);
        // The background is 16 wider than the level text.
        lblLevelBg.width = lblLevel.width + 16;
        disableMask.SetActive(isDisable);
    }

    public void onInputReturn()
    {
        if (countInput.value == null || countInput.value.Length == 0)
        {
            return;
        }
        troopVo.cure_count = Convert.ToInt32(countInput.value);
        // Typed values above hold_count are capped to it.
        if (troopVo.cure_count > troopVo.hold_count) troopVo.cure_count = troopVo.hold_count;
        else if (troopVo.cure_count < 0) troopVo.cure_count = 1;
        sliderTroopCountSelect.value = troopVo.cure_count / (float)troopVo.hold_count;
        setLbCureCount();
        SendMessageUpwards("cureTroopCountChange");
    }

    public void onClickSub()
    {
        troopVo.cure_count--;
        if (troopVo.cure_count < 0) troopVo.cure_count = 0;
        sliderTroopCountSelect.value = troopVo.cure_count / (float)troopVo.hold_count;
        setLbCureCount();
        SendMessageUpwards("cureTroopCountChange");
    }

    public void onClickAdd()
    {
        troopVo.cure_count++;
        if (troopVo.cure_count > troopVo.hold_count) troopVo.cure_count = troopVo.hold_count;
        sliderTroopCountSelect.value = troopVo.cure_count / (float)troopVo.hold_count;
        setLbCureCount();
        SendMessageUpwards("cureTroopCountChange");
    }

    public void SliderChange()
    {
        // Convert.ToInt32 rounds to the nearest whole number, with halves going to the even one.
        // For example, 7 troops at 0.5 give 3.5, which is stored as 4.
        int v = System.Convert.ToInt32(troopVo.hold_count * sliderTroopCountSelect.value);
        troopVo.cure_count = v;
        setLbCureCount();
        SendMessageUpwards("cureTroopCountChange");
    }

    public void setLbTroopName()
    {
        lbTroopName.text = troopVo.Name;
    }

    public void setLbCureCount()
    {
        // Arabic builds put the slash after the held count and other builds put it before. The
        // cure count itself is shown in the input field next to the label.
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            lbCureCount.text = string.Format("{0}/", troopVo.hold_count.FormatWithComma());
        }
        else
        {
            lbCureCount.text = string.Format("/{0}", troopVo.hold_count.FormatWithComma());
        }
        countInput.value = troopVo.cure_count.ToString();
    }

    public void onItemClick()
    {
        Debug.Log("-----onItemClick");
    }
}
