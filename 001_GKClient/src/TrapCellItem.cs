/*
 * Draws one trap in the trap grid: its count, icon, name and level. While the required defense
 * research is missing it shows a purple background and a gray icon. A worker ring appears when the
 * busy trap worker is building this trap type. Clicks go upward as a ClickTrap message carrying
 * the trap data.
 */
using UnityEngine;
using SELSAVIO.I18N;

public class TrapCellItem : MonoBehaviour
{
    public WorkerCircle workerCircle;
    public UILabel lblTrapName;
    public UILabel lblTrapCount;

    public UILabel lblLevel;
    public UITexture icon;
    private GKClient.TroopVO _trapVO;
    public UISprite bg;
    
    private GKClient.Worker worker = null;

    public void SetData(GKClient.Worker worker, GKClient.TroopVO data)
    {
        this.worker = worker;
        _trapVO = data;
        lblTrapCount.text = _trapVO.count.FormatWithComma();
        icon.mainTexture = Resources.Load<Texture2D>(ResourceManager.Instance.GetTrapIcon(_trapVO.type_id));
        lblTrapName.text = _trapVO.name;
        lblLevel.text = Utils.getTroopLevel(_trapVO.Level);
        checkLock();
        icon.onRender = HandleOnRenderCallback;
        
        // 工作中特效
        if (this.worker != null && this.worker.troopWorker.t_type == data.type_id)
        {
            PlayEffect();
        }
        else
        {
            HideEffect();
        }
    }

    private void PlayEffect()
    {
        workerCircle.gameObject.SetActive(true);
        workerCircle.SetWorker(this.worker);
    }

    private void HideEffect()
    {
        workerCircle.gameObject.SetActive(false);
    }

    public void checkLock()
    {

        // A research level above zero unlocks training, and the result is stored in the trap's
        // CanTrain flag, which the render callback reads to gray the icon.
        if (ResearchProxy.Instance.getCityDefResearchLevel(_trapVO.unitGDS.REQ_SCIENCE.ToString()) > 0)
        {
            _trapVO.CanTrain = true;
            bg.spriteName = "common_itembg";
        }
        else
        {
            bg.spriteName = "common_itembg_purple";
            _trapVO.CanTrain = false;
        }
    }

    private void HandleOnRenderCallback(Material mat)
    {
        // Only shaders that expose _isGray are touched, so other materials render unchanged.
        if (mat.HasProperty("_isGray"))
        {
            mat.SetInt("_isGray", _trapVO.CanTrain ? 0 : 1);
        }
    }

    public void onClickTrap()
    {
        // 点击了这个item将消息向上发送到parent的ClickTrap方法
        SendMessageUpwards("ClickTrap", _trapVO);
    }

}
