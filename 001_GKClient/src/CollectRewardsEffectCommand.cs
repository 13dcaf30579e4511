/*
 * Plays a collect animation for each rewarded item, with the icons laid out in a row centred on
 * the notification's position. For each inventory entry it loads the item icon and passes it to
 * Utils.collectionItems. The count comes from itemdiffs when that map is given, and from the
 * reward amount otherwise.
 */
using System;
using GKClient;
using UnityEngine;
using System.Collections.Generic;

public class CollectRewardsEffectCommand : SELSAVIO.MVC.SimpleCommand
{
    override public void Execute(SELSAVIO.MVC.INotification notification)
    {
        base.Execute(notification);

        OpenRewardsEffectNotication effect = notification as OpenRewardsEffectNotication;

        if (effect.rewards.inventory == null)
            return;

        float SPACE = 139f * Utils.getChromeUIRootScale();
			
		Vector3 pos = effect.position;
        // Moves the start left by half the row width. With 3 items, x starts at pos.x - SPACE, so
        // the icons sit at -SPACE, 0 and +SPACE.
        pos.x -= (effect.rewards.inventory.Count - 1) * 0.5f * SPACE;

        foreach (KeyValuePair<string, int> item in effect.rewards.inventory)
        {
            int itemId = Convert.ToInt32(item.Key);
            string icoPath = ItemProxy.Instance.getGdsItemVO(itemId).getIcoPath();
            Texture2D texture = null;
            ItemProxy.Instance.loadItemIconTexture2D(icoPath, (receive) => {
				texture = receive;
			}, null);

			// When itemdiffs is given, an entry missing from it is not animated but still takes up
			// a slot, because x advances anyway.
			if(effect.itemdiffs != null){
				if(effect.itemdiffs.ContainsKey(item.Key)){
					Utils.collectionItems(pos, texture, effect.itemdiffs[item.Key]);
				}
			}else{
	            Utils.collectionItems(pos, texture, item.Value);
			}
            pos.x += SPACE;
        }
    }
}
