using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One skill tree, of a SkillProxy skill type: the unspent points of that type and a node for each
/// skill of that type in the game data; a tap on a node opens the skill's info window.
/// </summary>
public class SkillTreeView : GKContent
{
	public int type;
	public UILabel lblPoints;
	public UIGrid grid;
	public SkillNode nodeTemplate;

	private readonly List<SkillNode> nodes = new List<SkillNode>();

	public void setData()
	{
		lblPoints.text = (type == SkillProxy.SKILLTYPE_MONSTER ? PlayerProxy.Instance.skillPointMonster : PlayerProxy.Instance.skillPointNormal).ToString();
		int i = 0;
		foreach (string id in SkillProxy.Instance.getAllSkillGds().Keys)
		{
			if (SkillProxy.Instance.getSkillType(id) != type)
			{
				continue;
			}
			if (i == nodes.Count)
			{
				SkillNode node = Instantiate(nodeTemplate) as SkillNode;
				node.transform.parent = grid.transform;
				node.transform.Reset();
				nodes.Add(node);
			}
			nodes[i++].set(id);
		}
		grid.Reposition();
	}

	public void OnClickSkillNode(SkillNode node)
	{
		GKFrameManager.Instance.Show(WindowID.SKILLINFO_WINDOW_DIALOG, "skillinfo_window_content", node.ID);
	}
}
