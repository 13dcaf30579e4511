/*
 * A clickable player avatar cell. SetData keeps the value object, loads the avatar asynchronously,
 * shows the border only for a selected player and labels the rank. OnClick passes the stored
 * player id to ClickItemHandler, if one is set.
 */
using SELSAVIO;
using System;
using UnityEngine;

public class PlayerInfoItem : ViewListItem
{
    public static string TypeName = "PlayerInfoItem";
    public override string Type { get { return TypeName; } }

    public Action<int> ClickItemHandler;
    public UITexture imgLoad;
    public UISprite border;
   
    public UILabel lblNumber;
    PlayerInfoItemVO vo;
    /// <summary>
    /// Plain data for one cell: id, name, avatar path and selection flag.
    /// </summary>
    public class PlayerInfoItemVO
    {
        public int playerId;
        public string playerName;
        public string avatarPath;
        public bool isSelect;

        public PlayerInfoItemVO()
        {
        }

        public PlayerInfoItemVO(int playerId,string playerName,string avatarPath,bool isSelect) {
            this.playerId = playerId;
            this.playerName = playerName;
            this.avatarPath = avatarPath;
            this.isSelect = isSelect;
        }
    }

    public void SetData(PlayerInfoItemVO vo,int index)
    {
        this.vo = vo;
        PlayerProxy.Instance.loadIconTexture(vo.avatarPath, (iconTexture) =>
        {
            imgLoad.mainTexture = iconTexture;
        });
        
        border.gameObject.SetActive(vo.isSelect);
        // index -1 means no rank and leaves the label empty; e.g. 3 shows "#3".
        lblNumber.text = index == -1? string.Empty : string.Format("#{0}", index);
    }

    public void OnClick()
    {
        if (ClickItemHandler != null)
        {
            // Reads the vo stored by SetData, so SetData must run before a click.
            ClickItemHandler(vo.playerId);
        }
    }
}
