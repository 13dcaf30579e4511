/*
 * Kingdom-selection panel. SetData puts the border on the kingdom being viewed, the player marker
 * on the player's own kingdom, and fills each "world_N" child through WorldListItem.SetInfo;
 * ClearData clears them again. OnClickItem, reached through WorldListItem's SendMessageUpwards,
 * moves the border, raises CloseHandler, and switches map when another existing kingdom is picked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO.MVC;

[Register(typeof(WorldListMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class WorldList : MonoBehaviour
{

    public GameObject playerPosition;
    public void OnClickItem(WorldListItem item)
    {
        border.transform.localPosition = item.transform.localPosition;
        Close();



        // Example: "world_4" gives Substring(6) "4" and kingdom 5, the reverse of SetData's
        // naming. A name that isn't a number makes Convert.ToInt32 throw FormatException.
        int value = Convert.ToInt32(item.name.Substring(6) ) + 1;
        if (ServerProxy.Instance.HasKingDom(value) && GKGameVO.CurrentKid != value)
        {
            GKGameVO.CurrentKid = value;
            // Jumps to the map's MIDDLE tile of the newly chosen kingdom.
            MapProxy.Instance.GoToMap(GKClient.MapVO.MIDDLE.x, GKClient.MapVO.MIDDLE.y, GKGameVO.CurrentKid, true);
        }
    }

    public Transform worldLayer;
    public UISprite border;

    public event Action CloseHandler;

    public void SetData()
    {
        // Kingdom ids are made positive and shifted down by one: id 5 finds "world_4". Find
        // returns null if no such child exists.
        Transform dao = this.worldLayer.Find("world_" + (Math.Abs(GKGameVO.CurrentKid) - 1));
        Transform dangqian = this.worldLayer.Find("world_" + (Math.Abs(GKGameVO.kid) - 1));
        this.border.transform.localPosition = dao.transform.localPosition;
        this.playerPosition.transform.localPosition = dangqian.transform.localPosition;

        List<GKClient.ServerVO> list = ServerProxy.Instance.GetAllServers();
        foreach (GKClient.ServerVO item in list)
        {
            dao = this.worldLayer.Find("world_" + (Math.Abs(item.world_id) - 1));
            dao.GetComponent<WorldListItem>().SetInfo(item);
        }
    }

    void Close()
    {
        if (CloseHandler != null)
        {
            CloseHandler();
        }
    }
    public void ClearData()
    {
        List<GKClient.ServerVO> list = ServerProxy.Instance.GetAllServers();
        foreach (GKClient.ServerVO item in list)
        {
            Transform dao = this.worldLayer.Find("world_" + (Math.Abs(item.world_id) - 1));
            dao.GetComponent<WorldListItem>().ClearInfo();
        }
    }
}
