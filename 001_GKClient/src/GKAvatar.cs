using System;
using UnityEngine;
using SELSAVIO.I18N;

/// <summary>
/// The player's corner of the chrome: avatar, level, experience, stamina and action bars, VIP
/// level, and markers for unspent skill points and active bonuses. A tap on the avatar raises
/// ClickAvatarHandler.
/// </summary>
public class GKAvatar : MonoBehaviour
{
	public UITexture avatarIco;
	public UILabel lblLevel;
	public UISlider expSlider;
	public UISlider staminaSlider;
	public UILabel lblStamina;
	public UISlider actionSlider;
	public UILabel lblAction;
	public UILabel lblVIP;
	public GameObject vipActive;
	public GameObject skillFlag;
	public GameObject buffEffect;
	public GameObject bomb_animation;
	/// <summary>
	/// Played when experience is collected.
	/// </summary>
	public TweenColor[] collectXPEffects;

	public event Action ClickAvatarHandler;

	public void SetAvatar(int avatar)
	{
		PlayerProxy.Instance.loadIconTexture(avatar, (Texture2D tex) => { avatarIco.mainTexture = tex; });
	}

	public void SetLevel(int level)
	{
		lblLevel.text = level.ToString();
	}

	public void SetExp(long current, long total)
	{
		expSlider.value = total > 0 ? (float)current / total : 0;
	}

	public void SetStamina(int current, int total)
	{
		staminaSlider.value = total > 0 ? (float)current / total : 0;
		if (lblStamina != null)
			lblStamina.text = current + "/" + total;
	}

	public void SetAction(int current, int total)
	{
		actionSlider.value = total > 0 ? (float)current / total : 0;
		if (lblAction != null)
			lblAction.text = current + "/" + total;
	}

	public void SetVIP(string vip)
	{
		lblVIP.text = vip;
		updateVIPActive();
	}

	public void updateVIPActive()
	{
		if (vipActive != null)
			vipActive.SetActive(VIPProxy.Instance.isVipActive());
	}

	/// <summary>
	/// Marks unspent skill points.
	/// </summary>
	public void SetSkillStatus()
	{
		if (skillFlag != null)
			skillFlag.SetActive(SkillProxy.Instance.normalSkillPoints > 0 || SkillProxy.Instance.monsterSkillPoints > 0);
	}

	/// <summary>
	/// Shows the bonus glow while any bonus is active.
	/// </summary>
	public void showBuffEffect()
	{
		if (buffEffect != null)
			buffEffect.SetActive(BuffProxy.Instance.isBuffExist());
	}

	public void OnClick()
	{
		if (ClickAvatarHandler != null)
			ClickAvatarHandler();
	}
}
