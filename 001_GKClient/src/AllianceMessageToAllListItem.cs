using UnityEngine;
using GKClient;

/// <summary>
/// A row of the alliance's mass mail: the sender's icon and name, the time and the text.
/// </summary>
public class AllianceMessageToAllListItem : ViewListItem
{
	public static string TypeName = "AllianceMessageToAllListItem";

	public UITexture icoPlayer;
	public UILabel lblName;
	public UILabel lblTime;
	public UILabel lblContent;

	public override string Type
	{
		get { return TypeName; }
	}

	public void SetData(PrivateContent content)
	{
		lblName.text = content.playerName;
		lblTime.text = content.formatTime();
		lblContent.text = content.ContentDetails;
		PlayerProxy.Instance.loadIconTexture(content.playerIco, delegate (Texture2D obj)
		{
			icoPlayer.mainTexture = obj;
		});
	}
}
