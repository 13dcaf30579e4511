/*
 * Player profile panel showing level, experience, stamina, activity points, avatar and equipment
 * slots, for either the local player or another player. initUI picks the visible controls by the
 * isOwn flag, and initData fills values from an ApiPlayerInfoVO; stamina and activity points are
 * written only for the owning player. An avatar change fades the image out in setPlayerAvatar,
 * then endSetPlayerAvatar loads the new texture and fades it back in. OnDestroy unloads the
 * texture for the last avatar id.
 */
using UnityEngine;
using GKServer;
using System;
using Object = UnityEngine.Object;

public class PlayerAvatarView : MonoBehaviour {
	//经验条
	public UIProgressBar Avatar_EXP_progress;
	//经验条数量
	public UILabel Avatar_EXP_label;
	//体力按钮
	public GameObject Avatar_stamina_progress;
	//活动点按钮
	public GameObject Avatar_action_progress;
	//体力数量
	public UILabel Avatar_stamina_label;
	//活动点数值
	public UILabel Avatar_action_label;
	//角色图标
	public UITexture Avatar_avatar;
	//信件标签
	public UILabel Avatar_message_label;
	//帮派标签
	public UILabel Avatar_alliance_label;
	//技能标签
	public UILabel Avatar_skills_label;
	//赠送礼物
	public UILabel Avatar_sendgift_label;
	//技能点数提示
	public GameObject Avatar_more_points;
	//修改头像按钮
	public UIButton Avatar_changeavatar_btn;
	//增加体
	public UIButton Avatar_addstamina_btn;
	//增加活动点
	public UIButton Avatar_addaction_btn;
	//等级值
	public UILabel Avatar_Level;
	//武器图标
	public UITexture EQUIP_weapon_ico;
	//武器等级
	public UILabel EQUIP_weapon_level;
	//衣服图标
	public UITexture EQUIP_TOP_ico;
	//衣服等级
	public UILabel EQUIP_TOP_level;
	//鞋子图标
	public UITexture EQUIP_shoes_ico;
	//鞋子等级
	public UILabel EQUIP_shoes_level;
	//帽子图标
	public UITexture EQUIP_helmit_ico;
	//帽子图标等级
	public UILabel EQUIP_helmit_level;
	//裤子图标
	public UITexture EQUIP_pants_ico;
	//裤子图标等级
	public UILabel EQUIP_pants_level;
	//饰物图标
	public UITexture EQUIP_ACC_ico;
	//饰物图标等级
	public UILabel EQUIP_ACC_level;
	//正在加载菊花
	public GameObject indictor;

	public int preAvatar{ get; set;}
	public ApiPlayerInfoVO playerInfo { get; set;}
	/// <summary>
	/// Tracks the avatar id last requested, so OnDestroy can build its asset path.
	/// </summary>
	public int avatar{ get; set; }

	/// <summary>
	/// Set after the first initLocal, so the labels are translated only once.
	/// </summary>
	bool isInitLocal = false;       //本地化

	bool isOwn;                     //是否属于自己
	//初始化本地化数据内容
	public void initLocal()
	{
		if(isInitLocal) {
			return;
		}
		isInitLocal = true;
		Avatar_message_label.text = SELSAVIO.I18N.I18n.T("common.message");
		Avatar_alliance_label.text = SELSAVIO.I18N.I18n.T("common.alliance");
		Avatar_skills_label.text = SELSAVIO.I18N.I18n.T("common.skills");
		Avatar_sendgift_label.text = SELSAVIO.I18N.I18n.T("common.grantgift.tab");
	}

	//初始化UI界面
	public void initUI(bool isOwn)
	{
		initLocal();
		this.isOwn = isOwn;
		// The own profile shows skills, avatar change, stamina, activity and EXP. Another player's
		// profile shows alliance and message instead, and send gift depends on an item check.
		Avatar_skills_label.transform.parent.gameObject.SetActive(isOwn);
		Avatar_changeavatar_btn.gameObject.SetActive(isOwn);
		Avatar_stamina_progress.gameObject.SetActive(isOwn);
		Avatar_action_progress.gameObject.SetActive(isOwn);
		Avatar_addstamina_btn.gameObject.SetActive(isOwn);
		Avatar_addaction_btn.gameObject.SetActive(isOwn);
		Avatar_EXP_progress.gameObject.SetActive(isOwn);
		Avatar_alliance_label.transform.parent.gameObject.SetActive(!isOwn);
		Avatar_message_label.transform.parent.gameObject.SetActive(!isOwn);
		setSendGift();
		gameObject.SetActive(true);
	}

	//初始化数据
	public void initData(ApiPlayerInfoVO apivo)
	{
		playerInfo = apivo;
		avatar = apivo.avatar;
		setExp(apivo.currentEXP, apivo.totalEXP);
		// Stamina is written only when the profile is the logged-in player's, and setStamina also
		// returns early unless isOwn is set, so initUI has to run first.
		if (apivo.id == PlayerProxy.Instance.playerId)
		{
			setStamina(apivo.currentStamina, apivo.totalStamina);
		}
		Avatar_Level.text = SELSAVIO.I18N.I18n.T("common.lv") + apivo.level;

		PlayerProxy.Instance.loadHeroAvatar(playerInfo.avatar, this, indictor, Avatar_avatar, null, "hero_avatar", true);
		// The skill point hint uses the local player's points, whichever profile is shown.
		Avatar_more_points.SetActive(PlayerProxy.Instance.skillPointNormal > 0 || PlayerProxy.Instance.skillPointMonster > 0);
	}

	//设置赠送按钮是否显示
	public void setSendGift()
	{
		// Shown only for other players, and only while the local player holds the send-gift item.
		Avatar_sendgift_label.transform.parent.gameObject.SetActive(!isOwn && ItemProxy.Instance.isPlayerItem(ItemProxy.ID_SENDGIFT));
	}

	//设置经验
	public void setExp(long currExp, long totalExp)
	{
		// Cast to float before dividing so the ratio keeps its fraction: 250 of 1000 gives 0.25.
		Avatar_EXP_progress.value = (float)currExp/ totalExp;
		Avatar_EXP_label.text = string.Format(SELSAVIO.I18N.I18n.T("common.exp.value"), currExp.FormatWithComma(), totalExp.FormatWithComma());
	}
	#region stamina,action
	//设置体力,//设置活动点
	public void setStamina()
	{
		// Public refresh that reads current values from PlayerProxy rather than from playerInfo.
		setStamina(PlayerProxy.Instance.CurrentStamina, PlayerProxy.Instance.TotalStamina);
		setAction(PlayerProxy.Instance.CurrentAction, PlayerProxy.Instance.TotalAction);
	}
	//设置体力
	void setStamina(long currentStamina, long totalStamina)
	{
		if (!isOwn)
		{
			return;
		}
		string stamina = string.Format("{0}/{1}",currentStamina.FormatWithComma(), totalStamina.FormatWithComma());
		Avatar_stamina_label.text = stamina;
		// The add-stamina button shows only while stamina is below the maximum: 80/100 shows it
		// and 100/100 hides it.
		Avatar_addstamina_btn.gameObject.SetActive(currentStamina < totalStamina);
	}
	
	//设置活动点
	void setAction(int currentStamina, long totalStamina)
	{
		if (!isOwn)
		{
			return;
		}
		
		string action = string.Format("{0}/{1}",currentStamina.FormatWithComma(),totalStamina.FormatWithComma());
		Avatar_action_label.text = action;
	}
	#endregion
	
	#region avatar
	public void setPlayerAvatar(){
		TweenAlpha alpha = Avatar_avatar.GetComponent<TweenAlpha>();
		alpha.PlayForward();
	}

	public void setPlayerName(){
		playerInfo.name = PlayerProxy.Instance.Name;
		playerInfo.level = PlayerProxy.Instance.Level;
	}
	
	public void endSetPlayerAvatar(){
		// Takes the new id from PlayerProxy and copies it into playerInfo and avatar before
		// loading.
		playerInfo.avatar = PlayerProxy.Instance.Avatar;
		avatar = playerInfo.avatar;

		// The reverse fade runs in the callback passed to loadHeroAvatar, not straight after this
		// call.
		PlayerProxy.Instance.loadHeroAvatar(playerInfo.avatar, this, indictor, Avatar_avatar, delegate() {
			TweenAlpha alpha = Avatar_avatar.GetComponent<TweenAlpha>();
			alpha.PlayReverse();
		}, "hero_avatar", true);

		//设置上一次图标id.为确定或取消修改图标做准备
		preAvatar = playerInfo.avatar;
	}
	#endregion
	private void OnDestroy()
	{
		// The path is built from avatar, so it names the last avatar requested by initData or
		// endSetPlayerAvatar.
		string resPath = "hero_avatar_" + avatar;
		SELSAVIO.AssetBundles.Bundles.Instance.UnloadAsset(resPath, typeof(Texture2D), this, true);
	}
}
