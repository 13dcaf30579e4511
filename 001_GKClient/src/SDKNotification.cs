/*
 * Always posts SDK_LOGIN_SUCCESS with a bool result, so the name is the same whether result is
 * true or false.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class SDKNotification : Notification
{
    public const string SDK_LOGIN_SUCCESS = "SDK_LOGIN_SUCCESS";

	public SDKNotification(bool _result) : base(SDK_LOGIN_SUCCESS)
	{
		result = _result;
	}

	public bool result;
}
