/*
 * Shows an alliance's titles. AllianceMemberPosition passes each entry of alliance.titles to the
 * slot at the same index in titles. Each AllianceMemberPositionItem shows the avatar (loaded
 * later), the title name and the holder's player name.
 */
using GKClient;
using UnityEngine;

public class AllianceMemberPosition : MonoBehaviour
{
    public AllianceMemberPositionItem[] titles;

    public void UpdateData(AllianceVO alliance)
    {
        // A null alliance leaves every slot as it was.
        if(alliance != null)
        {
            var aTitleVOList = alliance.titles;
            // The loop runs over the alliance's title count, so the titles array needs at least
            // that many slots.
            for (int i = 0; i < aTitleVOList.Count; i++)
            {
                titles[i].SetData(aTitleVOList[i]);
            }
        }
    }
}

public class AllianceMemberPositionItem : MonoBehaviour
{
    [SerializeField]
    public UITexture ico;

    [SerializeField]
    public UILabel lblName;

    [SerializeField]
    public UILabel lblDesc;

    public void SetData(AllianceTitleVO title)
    {
        // The icon is set when the texture arrives; the labels below are set at once.
        PlayerProxy.Instance.loadIconTexture(title.Avatar, delegate (Texture2D  obj)
        {
            ico.mainTexture = obj;
        });
        lblName.text = title.titleName;
        lblDesc.text = title.playerName;
    }
}
