using UnityEngine;
using SELSAVIO.MVC;

/// <summary>
/// The player's skills: the development and the monster skill trees with their unspent points,
/// each opening its tree, and the reset of the learned skills with a reset item.
/// </summary>
[RequireComponent(typeof(__RegisterMediator))]
[Register(typeof(SkillNavigationMediator))]
[ContentID("skill_navigation_content")]
public class SkillNavigation : GKContent
{
	public UILabel lblDevelopPoints;
	public UILabel lblMonsterPoints;

	public void initData()
	{
		lblDevelopPoints.text = PlayerProxy.Instance.skillPointNormal.ToString();
		lblMonsterPoints.text = PlayerProxy.Instance.skillPointMonster.ToString();
	}

	public void onClickDevelop()
	{
		GKFrameManager.Instance.Show(WindowID.SKILLTREEVIEWDEVELOP_DIALOG, "skilltreeviewdevelop_content", null, "popbigwindow");
	}

	public void onClickMonster()
	{
		GKFrameManager.Instance.Show(WindowID.SKILLTREEVIEWMONSTER_DIALOG, "skilltreeviewmonster_content", null, "popbigwindow");
	}

	public void onClickReset()
	{
		QuickWindow.instance.Show("skill_reset_skillpoint_content", new GetAndUseItemData(ItemProxy.Instance.getSkillResetItem()));
	}
}
