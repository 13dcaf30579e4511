/*
 * Draws a barbarian camp cell. Show sets the level and the localized title, and it swaps the camp
 * texture from MapProxy only when the path changes. It then sizes the name backdrop and places the
 * flag and level around it. Hide can wait ATTACK_TIME before despawning, which keeps the camp on
 * screen briefly.
 */
using UnityEngine;
using GKClient;
using SELSAVIO.I18N;

public class MapCampsiteObj : MapRenderObj 
{
    public UILabel name;
    public UILabel level;
    public UISprite monsterNameBg;
    public UISprite flag;

    const float ATTACK_TIME = 3.4f;

    /// <summary>
    /// Last texture path loaded. It lets Show skip reloading when the same camp path comes back.
    /// </summary>
    string prePath;

    public override void Show(MapCellVO vo,  int moveState = -1)
    {
        
        base.Show(vo, moveState);
        
        level.text = vo.level.ToString();
        name.text = I18n.T("common.barbariancamp");

        string path = MapProxy.Instance.getCampsitePath(vo.isCampsite);
        if (prePath == null || prePath != path) {
            tile.material.mainTexture = MapProxy.Instance.loadCampsite(path);
            prePath = path;
        }
        // The backdrop is the name width plus 50. For a 100-wide name it is 150, the flag sits at
        // x = -75 + flag width + 5, and the level at x = 75 - 25 - 14 = 36.
        this.monsterNameBg.width = this.name.width + 50;
        this.flag.transform.localPosition = new Vector3 (-this.monsterNameBg.width/2 +this.flag.width + 5, this.flag.transform.localPosition.y, this.flag.transform.localPosition.z);
        this.level.transform.localPosition = new Vector3(this.monsterNameBg.width/2 - 25 - 14,this.level.transform.localPosition.y, this.name.transform.localPosition.z + this.monsterNameBg.height/2 + 15.7f);
        this.vo = vo;
        if (!vo.IsView &&  !vo.HaveDragonView) {
            setViewFlag(false);
        } else {
            setViewFlag(true);
        }
    }

    private void setViewFlag(bool isView) {
        this.name.gameObject.SetActive(isView);
        this.level.gameObject.SetActive(isView);
    }
    
    protected override void LayoutWithMove() {

    }

    protected override void DisplayPath() {
    }

    protected override void DisplayTexture()
    {
    }
    
    public override void Hide() {
        // A cell with level -1 and a positive obj_typeid waits 3.4 seconds before hiding, and all
        // other cells hide at once.
        if (this.vo.level == -1 && this.vo.obj_typeid > 0) {
            Invoke("delayHide", ATTACK_TIME);
        } else {
            delayHide();
        }
    }

    void delayHide() {
        // Cancels any pending delayed call, so a direct call and a scheduled one do not both run.
        if (IsInvoking("delayHide")) {
            CancelInvoke("delayHide");
        }
        base.Hide();
        MapCache.Instance.DeSpawn(transform);
    }
}
