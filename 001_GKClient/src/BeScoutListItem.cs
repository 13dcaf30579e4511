using UnityEngine;
using GKClient;

/// <summary>
/// A "you were scouted" mail row: the scout's icon, the text naming who scouted what, and the time.
/// </summary>
public class BeScoutListItem : ViewListItem
{
	public static string TypeName = "BeScoutListItem";

	public UITexture icoPlayer;
	public UILabel lblTitle;
	public UILabel lblDesc;
	public UILabel lblTime;

	public override string Type
	{
		get { return TypeName; }
	}

	public void SetData(BeScoutContent content)
	{
		lblTitle.text = content.title;
		lblDesc.text = content.desc;
		lblTime.text = content.formatTime();
		PlayerProxy.Instance.loadIconTexture(content.PlayerIco, delegate (Texture2D obj)
		{
			icoPlayer.mainTexture = obj;
		});
	}
}
