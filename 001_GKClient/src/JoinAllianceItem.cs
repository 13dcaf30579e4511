using UnityEngine;
using GKServer;
using SELSAVIO.I18N;

/// <summary>
/// A row of JoinAllianceView's alliance list: the alliance's badge, tag and name, leader, members
/// and power, and a button that reads "cancel" while the player's application to it is open and
/// "join" otherwise. The button asks the view to join or withdraw (OnClickAllianceJoin), a tap on
/// the row to show the alliance (clickAllianceItem).
/// </summary>
public class JoinAllianceItem : ViewListItem
{
	public static string TypeName = "JoinAllianceItem";

	public AllianceBadge badge;
	public UILabel lblName;
	public UILabel lblLeader;
	public UILabel lblMembers;
	public UILabel lblPower;
	public UILabel lblJoin;

	private AllianceInfoVO vo;

	public override string Type
	{
		get { return TypeName; }
	}

	public void initData(AllianceInfoVO vo)
	{
		this.vo = vo;
		data = vo;
		if (badge != null)
			badge.SetBadge(new GKClient.AllianceBadgeVO(vo.icon));
		lblName.text = string.Format("({0}){1}", vo.tag, vo.name);
		lblLeader.text = vo.leader_name;
		lblMembers.text = vo.member_count + "/" + vo.max_member_count;
		lblPower.text = vo.alliance_power.FormatWithComma();
		bool applied = AllianceProxy.Instance.AppliedDictionary.ContainsKey(vo.id.ToString());
		lblJoin.text = applied ? I18n.T("common.cancel") : I18n.T("common.join");
	}

	public void OnClickJoin()
	{
		SendMessageUpwards("OnClickAllianceJoin", vo.id, SendMessageOptions.DontRequireReceiver);
	}

	public void OnClick()
	{
		SendMessageUpwards("clickAllianceItem", vo.id, SendMessageOptions.DontRequireReceiver);
	}
}
