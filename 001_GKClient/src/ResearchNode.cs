using UnityEngine;

/// <summary>
/// One research in a research tree or at the head of the research info page: icon, name and
/// level out of the maximum. In a tree the node's GameObject is named after its research id.
/// A tap on a clickable node asks the tree to open the research's info page.
/// </summary>
public class ResearchNode : MonoBehaviour
{
	public UITexture ico;
	public new UILabel name;
	public UILabel lblLevel;
	public GameObject lockObj;
	public GameObject researchingObj;

	private string id;
	private int level;
	private int type;
	private bool clickable;

	public string ID { get { return id; } }
	public int Level { get { return level; } }
	public int Type { get { return type; } }

	public int maxLevel
	{
		get { return ResearchProxy.Instance.getResearchMaxLevel(id); }
	}

	/// <summary>
	/// ResearchProxy.RESEARCHSTATE_NORMAL, _LOCK or _BLOCK for the next level.
	/// </summary>
	public int researchState
	{
		get { return ResearchProxy.Instance.researchState(id, level); }
	}

	public void set(string id, int level, int type, bool isResearching, bool clickable)
	{
		this.id = id;
		this.level = level;
		this.type = type;
		this.clickable = clickable;
		if (ico != null)
			ico.mainTexture = ResearchProxy.Instance.loadIcoTexture(ResearchProxy.Instance.getResearchVO(id, level));
		if (name != null)
			name.text = ResearchProxy.Instance.getResearchName(id);
		if (lblLevel != null)
			lblLevel.text = level + "/" + maxLevel;
		if (lockObj != null)
			lockObj.SetActive(level < maxLevel && researchState != ResearchProxy.RESEARCHSTATE_NORMAL);
		if (researchingObj != null)
			researchingObj.SetActive(isResearching);
	}

	public void OnClick()
	{
		if (clickable)
			SendMessageUpwards("OnClickResearchNode", this, SendMessageOptions.DontRequireReceiver);
	}
}
