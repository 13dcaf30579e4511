using UnityEngine;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;

/// <summary>
/// One skill: its node, description, the effect at the player's level and at the next, and the
/// unspent points of its type. Learning the next level takes a point and needs the skill unlocked
/// and below its maximum; the button is disabled otherwise.
/// </summary>
[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(SkillInfoWindowMediator))]
[ContentID("skillinfo_window_content")]
public class SkillInfoWindow : GKContent
{
	public SkillNode node;
	public UILabel lblDesc;
	public UILabel lblThisRank;
	public UILabel lblNextRank;
	public UILabel lblPoints;
	public UIButton btnLearn;

	public void setData(string id)
	{
		node.set(id);
		int level = node.Level;
		SkillVO skill = SkillProxy.Instance.getSkillVO(id, level);
		bool isMax = level >= skill.maxLevel;
		int points = skill.skillType == SkillProxy.SKILLTYPE_MONSTER ? PlayerProxy.Instance.skillPointMonster : PlayerProxy.Instance.skillPointNormal;
		lblDesc.text = skill.desc;
		lblThisRank.text = I18n.T("this.rank") + ": " + (level == 0 ? 0 : skill.effect1Value);
		lblNextRank.text = isMax ? string.Empty : I18n.T("next.rank") + ": " + SkillProxy.Instance.getSkillVO(id, level + 1).effect1Value;
		lblPoints.text = points.ToString();
		btnLearn.isEnabled = !isMax && points > 0 && !SkillProxy.Instance.isSkillLock(id, level);
	}

	public void onClickLearn()
	{
		NetProxy.Instance.OnLevelUpSkill(node.ID, node.Level, null);
	}
}
