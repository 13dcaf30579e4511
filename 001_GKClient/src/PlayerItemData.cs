/*
 * Holds the options passed when opening the item list: a mode, a multi-use flag, item id filters
 * and an extra payload.
 */
using System.Collections.Generic;



public class PlayerItemData
{
    public enum ItemDataType
    {
        SENDGIFT = 0,
    }

    public ItemDataType type = ItemDataType.SENDGIFT;
    public bool isMultiUse = false;
    public List<int> hideItems;
    public List<int> showItems;
    /// <summary>
    /// In SENDGIFT mode the list view casts this to a string array, reading element 0 as the
    /// receiver id and element 1 as the player name.
    /// </summary>
    public object obj;
}
