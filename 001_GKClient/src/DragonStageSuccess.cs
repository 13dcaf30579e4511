/*
 * Shows the result of a dragon stage upgrade. SetData writes the current and next stage names and
 * level caps, loads the talent icon, then schedules a fixed run of effects by name through Invoke.
 * The title flash and background glow start at once and hide themselves after 1 and 2.5 seconds.
 * The arrows and value animations start at 0.35 and 0.55 seconds, and the item effect appears at 1
 * second for one more second. The OK button fires confirmUpgradeHandler, which the mediator
 * subscribes, and then closes the window.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.APP_VERSION;
using System.Collections.Generic;
using SELSAVIO.MVC;

[ContentID("dragon_stage_success")]
[SELSAVIO.MVC.Register(typeof(DragonStageSuccessMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class DragonStageSuccess : GKContent
{

	/// <summary>
	/// Receives the dragon's id and type on OK. DragonStageSuccessMediator adds its handler in
	/// OnRegister and removes it in OnRemove.
	/// </summary>
	public System.Action<long, int> confirmUpgradeHandler;



	public UILabel lblFromStatus;
	public UILabel lblToStatus;
	public UILabel lblFromLevel;
	public UILabel lblToLevel;

	public UILabel lblUnlockTalent;
	public UITexture icoTalent;

	public UIButton btnOK;	// 确定按钮
	public UILabel lblOK;


	public GameObject effectValue1;		//限制等级添加数值
	public GameObject effectIcon;	// 埋入特效cherry item特效
	public TweenColor effectTitle;	// 状态特效
	public GameObject effectBack;	// 背景光效
	public TweenPosition effectArrow;
	public TweenPosition effectArrow1;

	DragonVO dragon;
	DragonTalentVO talentVO;

	public void SetData(DragonVO dragon){
		this.dragon = dragon;
		this.talentVO = this.dragon.talentVO;
		List<DragonTalentVO> talents = this.dragon.TalentList;

		lblFromStatus.text = I18n.T("common.stage",null)+": " +  dragon.stageName;
		lblFromLevel.text = I18n.T("common.dragonlimitlevel",null)+": "+dragon.limitLevel;
		
		// At max level the target side shows a fixed stage label and the max text instead of
		// next-stage values.
		lblToStatus.text = this.dragon.hasMaxLevel ? I18n.T("common.dragonstage.3",null):dragon.nextStageName;
		lblToLevel.text = this.dragon.hasMaxLevel ? I18n.T("common.max",null): dragon.nextLimitLevel.ToString();

		lblUnlockTalent.text = I18n.T("common.dragon.unlocktalent",null);
		ItemProxy.Instance.loadItemIconTexture2D(dragon.talentIco,(obj)=>{
			icoTalent.mainTexture = obj;
		},icoTalent.gameObject);

		lblOK.text = I18n.T("common.ok",null);

		playEffectTitle();
		// 特效 背景光效
		playEffectBack();
		// 特效 箭头动画
		Invoke("playEffectArrow",0.35f);
		// Invoke looks these methods up by name, so each string must match its method's name
		// exactly.
		Invoke("playEffectArrow1",0.55f);
		// 特效 数字动画
		Invoke("playEffectValue",0.35f);
		Invoke("playEffectValue1",0.55f);
		// 特效 cherry item特效
		Invoke("playEffectIcon",1f);

	}


	//////////////////////////////////////////////////////////////////

	void playEffectTitle(){
		effectTitle.gameObject.SetActive(true);
		effectTitle.ResetToBeginning();
		effectTitle.Play();
		Invoke("hideEffectTitle",1f);
	}

	void hideEffectTitle(){
		effectTitle.gameObject.SetActive(false);
	}

	void playEffectBack(){
		effectBack.SetActive(true);
		Invoke("hideEffectBack",2.5f);
	}

	public void hideEffectBack(){
		effectBack.SetActive(false);
	}

	void playEffectValue(){
		TweenScale ts = lblFromStatus.GetComponent<TweenScale>();
		// In the Arabic build, positive x scales on the tween are negated to mirror the animation.
		// Values that are already negative are left alone, so repeated calls do not flip them
		// back.
		if(AppVersion.IS_ARABIC_VERSION){
			Vector3 from = ts.from;
			if(from.x > 0){
				ts.from = new Vector3(-from.x,from.y,from.z);
			}
			
			Vector3 to = ts.to;
			if(to.x > 0){
				ts.to = new Vector3(-to.x,to.y,to.z);
			}
		}
		ts.ResetToBeginning();
		ts.Play();
	}

	void playEffectValue1(){
		// The gain shown is the difference in level cap; a cap going from 40 to 50 shows "+10". No
		// gain, or a drop, hides the effect instead.
		int upLevel = dragon.nextLimitLevel - dragon.limitLevel;
		if(upLevel <= 0){
			effectValue1.SetActive(false);
			return;
		}
		effectValue1.SetActive(true);
		UILabel lbl = effectValue1.GetComponent<UILabel>();
		lbl.text = "+"+upLevel;

		TweenPosition tp = effectValue1.GetComponent<TweenPosition>();
		tp.ResetToBeginning();
		tp.Play();

		TweenAlpha ta = effectValue1.GetComponent<TweenAlpha>();
		ta.ResetToBeginning();
		ta.Play();
	}

	public void hideEffectValue1(){
		effectValue1.SetActive(false);
	}

	void playEffectIcon(){
		effectIcon.SetActive(true);
		Invoke("hideEffectIcon",1f);
	}

	void hideEffectIcon(){
		effectIcon.SetActive(false);
	}

	void playEffectArrow(){
		effectArrow.ResetToBeginning();
		effectArrow.Play();
	}

	void playEffectArrow1(){
		effectArrow1.ResetToBeginning();
		effectArrow1.Play();
	}
	//////////////////////////////////////////////////////////

	public void OnClickOK(){
		confirmUpgradeHandler(dragon.id,dragon.DragonType);
		window.CloseWindow();
	}

	public void ShowTooltip(){
		Vector3 pos = icoTalent.transform.localPosition;
		pos.x += icoTalent.width / 2f;
		string status = string.Empty;
		// Active takes precedence over cooldown. With neither, the status text is empty and the
		// tooltip body starts with a newline.
		if (talentVO.IsActive)
		{
			status = "[66FF71]"+I18n.T("common.dragontalent.activing", null) + "[-]";
		}
		else if (talentVO.IsCoolDown)
		{
			status = "[66FF71]"+I18n.T("common.dragontalent.cooldowning", null) + "[-]";
		}
		UIItemTip.Show(talentVO.name, status + "\n" + talentVO.desc, icoTalent.width, UICamera.current.GetComponent<Camera>().WorldToScreenPoint(icoTalent.transform.position), true, null);
	}
}
