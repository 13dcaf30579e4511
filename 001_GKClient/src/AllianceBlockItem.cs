/*
 * One row in a block list, filled either from a blocked player (avatar, name, power) or a blocked
 * alliance (badge, tag with name, leader). Each Init method stores the source record and its
 * subchannel. OnClick reads the block id back from that record and sends "OnUnBlock" up the
 * hierarchy with an AllianceUnBlock holding the subchannel and the id.
 */
using UnityEngine;

using SELSAVIO;
using SELSAVIO.I18N;

using GKServer;

public class AllianceBlockItem : ViewListItem
{
	public AllianceBadge badge;
	public UITexture avatar;
	public UILabel UpName;
	public UILabel DownName;

	private object Blockdata;
	private BLACK_LIST_SUBCHANNEL EnumType;

	public override void initUI()
	{
		transform.Reset();
	}

	public void InitPlayerData(ApiBlackList_player player)
	{

		// The avatar texture is set in a callback, possibly after the text fields below are
		// already set.
		PlayerProxy.Instance.loadIconTexture(player.player_icon,(obj) => {
				avatar.mainTexture = obj;
			});
		UpName.text = player.player_name;
		DownName.text = string.Format("{0}:{1}", I18n.T("common.power"),  ExtraMethods.FormatWithComma(player.player_power));
		badge.gameObject.SetActive(false);
		avatar.gameObject.SetActive(true);
		Blockdata = player;
		EnumType = BLACK_LIST_SUBCHANNEL.ALLIANCE_PLAYER;
	}

	public void InitAllianceData(ApiBlackList_alliance alliance)
	{
		badge.SetBadge(new GKClient.AllianceBadgeVO(alliance.alliance_icon));
		UpName.text = string.Format("({0})", alliance.alliance_tag) + alliance.alliance_name;
		DownName.text = string.Format("{0}:{1}", I18n.T("alliance.leader"), alliance.alliance_leader);
		badge.gameObject.SetActive(true);
		avatar.gameObject.SetActive(false);
		Blockdata = alliance;
		EnumType = BLACK_LIST_SUBCHANNEL.ALLIANCE_ALL;
	}

	public void OnClick()
	{
		long blockID = 0;
		// The cast is chosen by EnumType, which matches whichever Init method ran last.
		if(EnumType == BLACK_LIST_SUBCHANNEL.ALLIANCE_ALL)
		{
			blockID = ((ApiBlackList_alliance)Blockdata).blockid;
		}
		else
		{
			blockID = ((ApiBlackList_player)Blockdata).blockid;
		}
		// SendMessageUpwards lets the enclosing AllianceBlockList.OnUnBlock receive this without
		// holding a reference to it.
		SendMessageUpwards("OnUnBlock", new AllianceUnBlock(){
			type = (int)EnumType,
			blockID = blockID
		});
	}
}

public class AllianceUnBlock
{
	/// <summary>
	/// Holds a BLACK_LIST_SUBCHANNEL value as an int.
	/// </summary>
	public int type;
	public long blockID;
}
