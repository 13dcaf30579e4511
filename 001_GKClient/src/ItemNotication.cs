/*
 * Carries item events under a name the caller chooses, with one of three payloads: a single
 * ItemVO, a list of ItemVOs, or a string-to-int inventory map. Each constructor sets only its own
 * payload field. A receiver must read the field that matches the constructor used, because the
 * other two stay null.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class ItemNotication : Notification
{
	public const string PLAYER_ITEM_CHANGE = "player_item_change";

    public const string PLAYER_ITEM_NEW_POINT_CHANGE = "player_item_new_point_change";
    public ItemVO item;
	public ItemNotication(string notiName, ItemVO item): base(notiName)
	{
		this.item = item;
	}
    
    public const string MATERIAL_COMBINE_UPDATE = "material_combine_update";

    public const string MATERIAL_DECOMPOSE_UPADTE = "material_decompose_update";
    public List<ItemVO> _itemList;
    public ItemNotication(List<ItemVO> itemList, string notiName) : base(notiName)
    {
        _itemList = itemList;
    }

    public const string GEM_COMBINE_UPDATE = "gem_combine_update";

    
    public Dictionary<string, int> inventory;
    public ItemNotication(string notiName, Dictionary<string, int> inventory, int ignory)
        : base(notiName)
    {
        this.inventory = inventory;
    }
}
