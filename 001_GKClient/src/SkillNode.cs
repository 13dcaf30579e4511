using UnityEngine;
using GKClient;

/// <summary>
/// One skill in a skill tree or at the head of the skill's info window: icon, name, the player's
/// level out of the maximum and whether it is locked. A tap asks the tree to open its info window.
/// </summary>
public class SkillNode : MonoBehaviour
{
	public UITexture ico;
	public new UILabel name;
	public UILabel lblLevel;
	public GameObject lockObj;

	private string id;
	private int level;

	public string ID { get { return id; } }
	public int Level { get { return level; } }

	public void set(string id)
	{
		this.id = id;
		level = SkillProxy.Instance.getPlayerSkillLevel(id);
		SkillVO skill = SkillProxy.Instance.getSkillVO(id, level);
		ico.mainTexture = SkillProxy.Instance.loadIcoTexture(skill);
		name.text = skill.name;
		lblLevel.text = level + "/" + skill.maxLevel;
		lockObj.SetActive(SkillProxy.Instance.isSkillLock(id, level));
	}

	public void OnClick()
	{
		SendMessageUpwards("OnClickSkillNode", this, SendMessageOptions.DontRequireReceiver);
	}
}
