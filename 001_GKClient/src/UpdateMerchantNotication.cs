/*
 * Always posts UPDATE_MERCHANT with one MapMerchantVO. The MapMerchantVO is held privately and
 * exposed read-only through the MapMerchantVO property.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class UpdateMerchantNotication:Notification
{
	public UpdateMerchantNotication(MapMerchantVO merchantvo):base(UPDATE_MERCHANT)
	{
		_merchant = merchantvo;   
	}

	MapMerchantVO _merchant;
    public MapMerchantVO MapMerchantVO
	{
		get { return _merchant; }
	}
	
	public const string UPDATE_MERCHANT = "UpdateMerchantNotication";
}
