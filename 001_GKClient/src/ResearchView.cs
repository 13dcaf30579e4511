using UnityEngine;
using GKClient;

/// <summary>
/// One research category as a tree of ResearchNodes laid out in the page, each named after its
/// research id: setData shows each node's level, marks the one being researched, and a tap on a
/// node opens its info page.
/// </summary>
public class ResearchView : GKContent
{
	/// <summary>
	/// The category shown (a ResearchViewType).
	/// </summary>
	public int type;

	private Worker worker;

	public void clearData()
	{
		worker = null;
	}

	public void setData(Worker worker, int type)
	{
		this.worker = worker;
		this.type = type;
		string researching = worker != null && worker.researchWorker != null ? worker.researchWorker.t_id.ToString() : null;
		foreach (ResearchNode node in GetComponentsInChildren<ResearchNode>(true))
		{
			string id = node.gameObject.name;
			node.set(id, ResearchProxy.Instance.getPlayerResearchLevel(id), type, id == researching, true);
		}
	}

	public void OnClickResearchNode(ResearchNode node)
	{
		window.ShowContent("researchinfoview_content", node);
	}
}
