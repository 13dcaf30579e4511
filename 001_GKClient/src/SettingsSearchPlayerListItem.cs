/*
 * Row for one PlayerVO. Assigning Data stores the value through the base class, then fills the
 * name, the comma-formatted power and the avatar texture. A click sends Data upward by the message
 * name OnClickListItemMessage.
 */
using UnityEngine;

public class SettingsSearchPlayerListItem : ViewListItem
{
    public UILabel PlayerNameLabel;
    public UILabel PowerLabel;
    public UITexture AvatarPic;


    protected GKClient.PlayerVO Player
    {
        get { return Data as GKClient.PlayerVO; }
    }

    public override object Data
    {
        get
        {
            return base.Data;
        }
        set
        {
            base.Data = value;
            // Player casts Data with "as", so the value assigned to Data must be a PlayerVO.
            PlayerNameLabel.text = Player.name;
            PowerLabel.text = string.Format("Power : {0}", ExtraMethods.FormatWithComma(Player.power));
            AvatarPic.mainTexture = PlayerProxy.Instance.loadIcoTexture(Player.avatar);
        }
    }

    public void OnClickItem()
    {
        SendMessageUpwards("OnClickListItemMessage", Data);
    }
}
