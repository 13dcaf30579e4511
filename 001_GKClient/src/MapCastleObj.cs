/*
 * Renders a player castle. Show enables the castle model and runs the MapDataObj display, then
 * UpdateSkin picks either a skin texture or the level-based flag, water and effect objects. Show
 * also places the throne title by level bracket, shows the name when the cell is viewed, and
 * toggles the kingdom tag. DisplayTexture routes into setStates, which turns the safety mask, fire
 * and throne title on from vo.states. PriviewSkin and CancelPreviewSkin swap the skin temporarily
 * and restore the one stored in vo.skin.
 */
using UnityEngine;
using GKClient;
using System;
using SELSAVIO.AssetBundles;

public class MapCastleObj : MapDataObj
{
    public UILabel lblName;
    public MeshRenderer safeMask;
    public MeshRenderer skin;
    public GameObject fire;
	
	public AllianceBadge badge;
	public CastleSlot castle;
	public UISprite flag;

    public GameObject titleGroup;
    public ThroneTitleIco title;

    public GameObject kvkTag;

    public GameObject[] flagAnis;
    public GameObject[] waterAnis;
    public GameObject[] effets;

    public GameObject kingSafetyEffect;

    public UISprite levelBG;

	public override void Show (MapCellVO vo, int moveState = -1)	
	{
		// The castle model is forced on and the badge off before base.Show, so the badge starts
		// hidden on every Show.
		if (!this.castle.gameObject.activeSelf) {
			this.castle.gameObject.SetActive (true);
		}

		if (this.badge.gameObject.activeSelf) {
			this.badge.gameObject.SetActive (false);
		}

		base.Show (vo, moveState);
        this.UpdateSkin();
        Vector3 nv = Vector3.zero;
        // Picks the title offset by level bracket, with exclusive upper bounds. Level 12 falls
        // under "< 13" and gets (17.5, 0, 128.9), and level 30 or above uses (4.5, 0, 154.2).
        if(vo.level < 7)
        {
            nv = new Vector3(6.1f, 0, 103.6f);
        }
        else if(vo.level < 10)
        {
            nv = new Vector3(16.6f, 0, 118.4f);
        }
        else if(vo.level < 13)
        {
            nv = new Vector3(17.5f, 0, 128.9f);
        }
        else if(vo.level < 15)
        {
            nv = new Vector3(16.6f, 0, 115.8f);
        }
        else if(vo.level < 19)
        {
            nv = new Vector3(17.5f, 0, 139.4f);
        }
        else if(vo.level < 25)
        {
            nv = new Vector3(6.2f, 0, 125.5f);
        }
        else if(vo.level < 27)
        {
            nv = new Vector3(4.5f, 0, 133.3f);
        }
        else if(vo.level < 30)
        {
            nv = new Vector3(5.4f, 0, 141.1f);
        }
        else
        {
            nv = new Vector3(4.5f, 0, 154.2f);
        }
        this.title.transform.localPosition = nv;
		
		// Out of view, HideFlag hides the name, badge, safe mask and title group.
		if ((vo.IsView) ||  (vo.HaveDragonView)) {
			this.showName (MapTypeConstants.CITY);
		} else {
           this.HideFlag ();
		}

        // 不是自己的城堡，且不是本服的，显示kvk标志
        if (vo.playerId != PlayerProxy.Instance.playerId && (vo.from_world_id != CityProxy.Instance.City.from_world_id && GKGameVO.CurrentKid != CityProxy.Instance.City.from_world_id)) {
            if (!this.kvkTag.activeSelf)
            {
                this.kvkTag.SetActive(true);
            }
        } else if (this.kvkTag.activeSelf) {
            this.kvkTag.gameObject.SetActive(false);
        }

        if (this.kingSafetyEffect.activeSelf) {
            this.kingSafetyEffect.SetActive(false);
        }
	}

    /// <summary>
    /// Shows the skin with the given item id without changing vo.skin. CancelPreviewSkin goes back
    /// to the stored state.
    /// </summary>
    public void PriviewSkin(int itemId)
    {
        this.ChangeSkin(itemId);
    }

    public void CancelPreviewSkin()
    {
        this.UpdateSkin();
    }

    /// <summary>
    /// Hides the level-based decoration, then loads "castle_skin_" plus the id asynchronously. The
    /// texture is replaced only if the load returns an object, so until the callback the skin mesh
    /// keeps its previous texture.
    /// </summary>
    void ChangeSkin(int itemId)
    {
        castle.HideLevel();
        this.hideCastleFlag();
        this.hideCastleWater();
        this.hideCastleEffet();
        if (!this.skin.gameObject.activeSelf) {
            this.skin.gameObject.SetActive(true);
        }
        Singleton<Bundles>.Instance.LoadAsset(this, "castle_skin_" + itemId, typeof(Texture2D), (obj) =>
        {
            if (obj != null)
            {
                skin.material.mainTexture = obj as Texture2D;
            }
        });
        this.setLevel();
    }

    public void UpdateSkin()
    {
        // A skin id above zero takes precedence over the level-based look. Otherwise the skin
        // texture is cleared and its mesh hidden.
        if (this.HasSkin) {
            this.ChangeSkin(this.vo.skin);
        } else {
            this.castle.ShowLevel(this.vo.level);
            this.showCastleFlag(this.vo.level);
            this.showCastleWater(this.vo.level);
            this.showCastleEffet(this.vo.level);
            this.skin.material.mainTexture = null;
            if ( this.skin.gameObject.activeSelf ) {
                this.skin.gameObject.SetActive(false);
            }
            this.setLevel();
        }
    }

    /// <summary>
    /// Levels above 30 get the second level background sprite, an offset, and a height of 51
    /// instead of 48. The level label group moves further left for those levels and for any skinned
    /// castle.
    /// </summary>
    void setLevel() {
        if (this.vo.level > 30)
        {
            this.levelBG.spriteName = "ico_maplevelbg2";
            this.levelBG.transform.localPosition = new Vector3(-3.9f, 1f, 7f);
            this.levelBG.width = 40;
            this.levelBG.height = 51;
        }
        else
        {
            this.levelBG.spriteName = "ico_maplevelbg";
            this.levelBG.transform.localPosition = new Vector3(0f, 1f, 0f);
            this.levelBG.width = 40;
            this.levelBG.height = 48;
        }
        if (this.vo.level > 30 || this.HasSkin)
        {
            this.lblGroup.transform.localPosition = new Vector3(-48.1f, 3f, -58.7f);
        }
        else
        {
            this.lblGroup.transform.localPosition = new Vector3(-30.3f, 3f, -52.8f);
        }
    }

    // 显示相应等级的旗帜
    public void showCastleFlag(int castlv) {
        GameObject go = null;
        for (int i=0; i < this.flagAnis.Length; i++) {
            if (this.flagAnis[i].activeSelf) {
                this.flagAnis[i].SetActive(false);
            }
            if (null == go) {
                string[] lvStr = this.flagAnis[i].name.Split( new char[]{'-'});
                if (castlv >= Convert.ToInt32(lvStr[0]) && castlv <= Convert.ToInt32(lvStr[1])) {
                    go = this.flagAnis[i];
                }
            }
        }
        if (null != go && !go.activeSelf) {
            go.SetActive(true);
        }
    }

    // 隐藏城堡旗帜
    public void hideCastleFlag() {
        for (int i=0; i < this.flagAnis.Length; i++) {
            if (this.flagAnis[i].activeSelf) {
                this.flagAnis[i].SetActive(false);
            }
        }
    }

    // 显示相应等级的水特效
    public void showCastleWater(int castlv) {
        GameObject go = null;
        for (int i=0; i < this.waterAnis.Length; i++) {
            if (this.waterAnis[i].activeSelf) {
                this.waterAnis[i].SetActive(false);
            }
            if (null == go) {
                string[] lvStr = this.waterAnis[i].name.Split( new char[]{'-'});
                if (castlv >= Convert.ToInt32(lvStr[0]) && castlv <= Convert.ToInt32(lvStr[1])) {
                    go = this.waterAnis[i];
                }
            }
        }
        if (null != go && !go.activeSelf) {
            go.SetActive(true);
        }
    }
    // 隐藏城堡的显示水的特效
    public void hideCastleWater() {
        for (int i=0; i < this.waterAnis.Length; i++) {
            if (this.waterAnis[i].activeSelf) {
                this.waterAnis[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same range lookup as showCastleFlag, over the effect objects.
    /// </summary>
    public void showCastleEffet(int castlv) {
        GameObject go = null;

        for (int i=0; i < this.effets.Length; i++) {
            if (this.effets[i].activeSelf) {
                this.effets[i].SetActive(false);
            }
            if (null == go) {
                string[] lvStr = this.effets[i].name.Split( new char[]{'-'});

                if (castlv >= Convert.ToInt32(lvStr[0]) && castlv <= Convert.ToInt32(lvStr[1])) {
                    go = this.effets[i];
                }
            }
        }
        if (null != go && !go.activeSelf) {
            go.SetActive(true);
        }
    }

    public void hideCastleEffet() {
        for (int i=0; i < this.effets.Length; i++) {
            if (this.effets[i].activeSelf) {
                this.effets[i].SetActive(false);
            }
        }
    }

    public bool HasSkin{
        get{ return vo.skin > 0; }
    }

	/// <summary>
	/// Always returns true after the base call, whatever the base result.
	/// </summary>
	public override bool showLevel (MapTypeConstants mapType = MapTypeConstants.CITY)
	{
		base.showLevel (mapType);

        return true;

	}

	public override void UpdateColor(Color color)
    {
        safeMask.material.color = color;
        this.castle.UpdateColor(color);
    }
	
	/// <summary>
	/// Renames the GameObject to "City" on each display.
	/// </summary>
	protected override void DisplayName()
	{
		base.name = "City";
	}
    protected override void DisplayPath()
    {
        tilePath = ResourceManager.Instance.GetMapCastleTextureByLevel(vo.level); ;
    }
	
	/// <summary>
	/// Does nothing here. Scale and position come from LayoutWithMove.
	/// </summary>
	protected override void Layout()
    {

	}

    protected override void LayoutWithMove()
    {
        scale.x = 185;
        scale.z = 185;
        pos.x = 0f;
        // pos.z becomes 18 unless moveState is 1.
        if (moveState != 1)
        {
            pos.z = 18f;
        }
    }

    /// <summary>
    /// Replaces the base texture display with the status overlays.
    /// </summary>
    protected override void DisplayTexture()
    {
        this.setStates();
    }
    
    /// <summary>
    /// Turns fire, safety mask and title group off first, so only states still in vo.states are
    /// shown. Null or empty states leave all three off.
    /// </summary>
    public void setStates() {
        if (fire.gameObject.activeSelf) {
            fire.gameObject.SetActive(false);
        }
        if (safeMask.gameObject.activeSelf) {
            safeMask.gameObject.SetActive(false);
        }
        if (titleGroup.gameObject.activeSelf) {
            titleGroup.gameObject.SetActive(false);
        }
        if (vo.states != null && vo.states.Count > 0) {
            foreach (int tId in vo.states) {
                CityStatesConstants typeId = (CityStatesConstants)tId ;
                if (typeId == CityStatesConstants.PROTECT) {
                    safeMask.gameObject.SetActive(true);
                    MapProxy.Instance.setMainTexture(safeMask.material, "Textures/Map/map_resourcesite_safety");
                    safeMask.transform.localPosition = new Vector3(4.4f, 2, 1.2f);
                    safeMask.transform.localScale = new Vector3(256, 1, 256);
                } else if (typeId == CityStatesConstants.BURNING) {
                    fire.gameObject.SetActive(true);
                } else if (tId >= 6 && tId <= 23) {
                    titleGroup.gameObject.SetActive(true);
                    this.title.SetThroneTitle((ThroneTitleType)(tId - (6)));
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the name was shown. That needs a mapType other than NONE or MONSTER,
    /// a set vo, a non-empty playerName and a city cell; otherwise nothing changes.
    /// </summary>
    public bool showName(MapTypeConstants mapType = MapTypeConstants.CITY)
    {
        bool visible = false;

        if (MapTypeConstants.NONE != mapType && MapTypeConstants.MONSTER != mapType && this.vo != null && this.vo.playerName != null && this.vo.playerName.Length > 0 && this.vo.isCity)
        {

            lblName.gameObject.SetActive(true);

            if (vo.IsBySelfOccupy)
            {
                lblName.effectColor = NGUIText.ParseColor("061b12", 0);
                lblName.color = NGUIText.ParseColor("d38d12", 0);
            }
            else
            {
                lblName.effectColor = NGUIText.ParseColor("071B27", 0);
                lblName.color = NGUIText.ParseColor("8fafc1", 0);
            }

            // Without an alliance the name has no tag and the badge is hidden.
            if (vo.alliance_id > 0)
            {
                lblName.text = Utils.AddBrackets(vo.alliance_tag, vo.playerName);
                badge.SetBadge(new AllianceBadgeVO(vo.alliance_icon));
            }
            else
            {
                lblName.text = vo.playerName;
                badge.gameObject.SetActive(false);
            }

            // Flag sprite is green for the player's own castle, blue for the same alliance and red
            // for all others.
            if (vo.IsBySelfOccupy)
            {
                flag.spriteName = "common_green_p";
            }
            else if (vo.IsSameAlliance)
            {
                flag.spriteName = "common_blue_point";
            }
            else
            {
                flag.spriteName = "common_red_point";
            }

            visible = true;
        }

        return visible;
    }

    void hideName()
    {
        if (lblName.gameObject.activeSelf)
        {
            lblName.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// State 1 raises the transform's z by height and state 0 lowers it by the same amount, while
    /// other states do nothing. Repeated calls with the same state keep adding, since the current
    /// position is the base.
    /// </summary>
    public override void Move(int state, float time = 0.3f, float height = 10f)
    {
        Vector3 pos = transform.localPosition;

        if (state == 1)
        {
             transform.localPosition = new Vector3(pos.x, pos.y, pos.z + height) ;
        }
        else if (state == 0)
        {
            transform.localPosition = new Vector3(pos.x, pos.y, pos.z - height);
        }
    }

    public override void Hide ()
	{
        base.Hide();

		HideFlag ();
		
        if (fire.gameObject.activeSelf) {
            fire.gameObject.SetActive (false);
        }

		// Clears the skin texture, so a reused object does not show an old skin while a new one
		// loads.
		skin.material.mainTexture = null;

        if (this.kvkTag.gameObject.activeSelf) {
            this.kvkTag.gameObject.SetActive(false);
        }

        MapCache.Instance.DeSpawn(transform);
    }

	private void HideFlag ()
	{
		hideName ();
		
		if (badge.gameObject.activeSelf)
		{
			badge.gameObject.SetActive(false);
		}
		
		if (safeMask.gameObject.activeSelf)
		{
			safeMask.gameObject.SetActive(false);
		}
		
		if (titleGroup.gameObject.activeSelf)
		{
			titleGroup.gameObject.SetActive(false);
		}
	}
}
