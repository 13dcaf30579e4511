using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using SELSAVIO.MVC;
using GKServer;
using GKClient;
using GKView;

public class AccountProxy : Proxy
{
	public const string NAME = "AccountProxy";
	public const string LOGIN_KEY = "YOUR_LOGIN_KEY";	//sharedKey

	static public int newUser;
	
	static public string LOGIN_TOKEN = string.Empty;
	static public string WXOpenID;
	static public string WXUserID;
	
	private System.Action<bool> _WXAccountCallback;
	private static bool _isWXLoggedIn;
	
	//====Login
	public AccountProxy() : base (NAME) {}
	
	//Add
	public override void OnRegister()
	{
	}
	
	//remove
	public override void OnRemove()
	{
	}
	
	static public AccountProxy Instance
	{
		get {return SELSAVIO.MVC.Facade.Instance.RetrieveProxy(NAME) as AccountProxy;}
	}
	
	static public Dictionary<string, object> GameSvrArgs(int SvrID)
	{
		Dictionary<string, object> svrArgs = new Dictionary<string, object>();
		
		string mobileID = AccountProxy.MobileID;
		int unixTimeStamp = Utils.UnixTimeStamp();
		int userId = PlayerProxy.Instance.UserId;
		
		string validHash = Utils.Md5Sum(userId.ToString() +
			            						   unixTimeStamp.ToString() +
			                                       AccountProxy.LOGIN_TOKEN +
			                                       AccountProxy.LOGIN_KEY
		                                       );
		svrArgs["user_id"] = userId;
		svrArgs["mobile_id"] = mobileID;
		svrArgs["world_id"] = SvrID;
		svrArgs["t"] = unixTimeStamp;
		svrArgs["v"] = validHash;
		svrArgs["os_type"] = GKPlatform.Instance.OS();
		
		return svrArgs;
	}
	
	static public Dictionary<string, object> StartGameArgs()
	{
		Dictionary<string, object> args = new Dictionary<string, object>();

		args["device_id"] = AccountProxy.MobileID;		
		args["lang"] = Application.systemLanguage.ToString();	//system language
		args["game_lang"] = LanguageManager.currentLanguage.ToString();//game language
		args["device_model"] = SystemInfo.deviceModel;
		args["os_ver"] = SystemInfo.operatingSystem;
		
		return args;
	}
	

	//本地保存的玩家id
	static public int UserID
	{
		get
		{
			int playerId = 0;
			if (PlayerPrefs.HasKey("user_id"))
			{
				playerId = PlayerPrefs.GetInt("user_id");
			}
			return (GKVersion.IsDev && string.IsNullOrEmpty(Settings.testUserId) == false) ? Convert.ToInt32(Settings.testUserId) : playerId;
		}
		
		set
		{   
			PlayerPrefs.SetInt("user_id", value);
		}
	}
	static public string OrgMobileID
	{
		get
		{
			if (PlayerPrefs.HasKey("org_mobile_id"))
			{
				return PlayerPrefs.GetString("org_mobile_id");
			}
			else
			{
				return string.Empty;
			}
		}
		
		set
		{   
			PlayerPrefs.SetString("org_mobile_id", value);
		}
	}
	
	//设备ID
	static public string MobileID
	{
		get
		{
			return GKVersion.IsDev ? Settings.testMobileId : UDIDManager.UDID();
		}
	}

	#region  FB
	static public Dictionary<string, object> BindFBArgs()
	{
		return BindAccountArgs((int)BindAccountType.BAT_FB);
	}
	
	static public Dictionary<string, object> GetFBInfoArgs()
	{
		return GetAccountInfoArgs((int)BindAccountType.BAT_FB);
	}
	
		
	static public string FacebookID
	{
		get
		{
			if (PlayerPrefs.HasKey("facebook_id"))
				return PlayerPrefs.GetString("facebook_id");
			else
				return string.Empty;
		}
		
		set
		{   
			PlayerPrefs.SetString("facebook_id", value);
		}
	}
	
	static public bool isBindFB()
	{
		return !(FacebookID == string.Empty || FacebookID == "undefined");
	}
	
	public void getFBInfo(Action<Dictionary<string, object>> callback)
	{
		GKFB.API ("/me?fields=email,id", GKFB.PlatformHttpMethod.GET, (GKFB.FBResult receive) =>
		{
			if (receive.Error == null)
			{
				Dictionary<string, object> args = AccountProxy.BindFBArgs();
				if (receive.ResultDictionary.ContainsKey("email"))
				{
					args["email"] = receive.ResultDictionary["email"];
				}
				else
				{
					args["email"] = string.Empty;
				}
				
				if (receive.ResultDictionary.ContainsKey("id"))
				{
					args["id"] = receive.ResultDictionary["id"];
				}
				else
				{
					args["id"] = string.Empty;
				}
				
				callback(args);
			}
			else
			{
				Debug.Log("-----fields: " + receive.Error);
			}
		});
	}
	#endregion
	
	
	#region  WeChat
	static public Dictionary<string, object> BindWXArgs()
	{
		return BindAccountArgs((int)BindAccountType.BAT_WX);
	}
	
	static public Dictionary<string, object> GetWXInfoArgs()
	{
		return GetAccountInfoArgs((int)BindAccountType.BAT_WX);
	}

	//中文语言支持
	static public bool supportZH()
	{
		return LanguageManager.currentLanguage == LanguageConstants.zh_cn || LanguageManager.currentLanguage == LanguageConstants.zh_tw;
	}
	
	static public string WechatID
	{
		get
		{
			if (PlayerPrefs.HasKey("wechat_id"))
				return PlayerPrefs.GetString("wechat_id");
			else
				return string.Empty;
		}
		
		set
		{   
			PlayerPrefs.SetString("wechat_id", value);
		}
	}
	
	static public bool isBindWX()
	{
		return !(WechatID == string.Empty || WechatID == "undefined");
	}

	public void WXAuthenticate(Action<bool> callback)
	{
		#if UNITY_ANDROID
		NativeInvoke.NativeWXLogin();
		#elif UNITY_IPHONE
		NativeInvoke.NativeWXLogin();
		#endif
		
		if (callback != null)
		{
			_WXAccountCallback = callback;
		}
	}
	
	static public string getWXSocialID()
	{
		if (AccountProxy.IsWXAuthenticated == true)
		{
			return AccountProxy.WXUserID;
		}
		
		return string.Empty;
	}
	
	static public bool IsWXAuthenticated { get; set;}
	
	public void doWXAccountCallback(bool result)
	{
		if (_WXAccountCallback != null)
		{
			_WXAccountCallback(result);
			_WXAccountCallback = null;
		}
	}
	#endregion
	
	
	
	#region  Google+
	static public Dictionary<string, object> BindGPArgs()
	{
		return BindAccountArgs((int)BindAccountType.BAT_GP);
	}
	
	static public Dictionary<string, object> GetGPInfoArgs()
	{
		return GetAccountInfoArgs((int)BindAccountType.BAT_GP);
	}
	
	
	static public string GooglePlusID
	{
		get
		{
			if (PlayerPrefs.HasKey("googleplus_id"))
				return PlayerPrefs.GetString("googleplus_id");
			else
				return string.Empty;
		}
		
		set
		{   
			PlayerPrefs.SetString("googleplus_id", value);
		}
	}
	
	static public bool isBindGP()
	{
		return !(GooglePlusID == string.Empty || GooglePlusID == "undefined");
	}
	
	public void GoogleAuthenticate(Action<bool> callback)
	{
		Social.localUser.Authenticate ((bool success) => {
			if (!success)
			{
				Debug.Log("Google+ => Failed");
			}
			if (callback != null)
			{
				callback(success);
			}
		});
	}
	
	static public string getGoogleSocialID()
	{
		if (AccountProxy.IsGoogleAuthenticated() == true)
		{
			return Social.localUser.id;
		}
		
		return string.Empty;
	}
	
	static public bool IsGoogleAuthenticated()
	{
		return Social.localUser.authenticated;
	}	
	#endregion
	
	#region  Amazon+
	
	
	static public string AmazonID
	{
		get
		{
			if (PlayerPrefs.HasKey("amazon_id"))
				return PlayerPrefs.GetString("amazon_id");
			else
				return string.Empty;
		}
		
		set
		{   
			PlayerPrefs.SetString("amazon_id", value);
		}
	}
	
	static public bool isBindAmazon()
	{
		return !(AmazonID == string.Empty || AmazonID == "undefined");
	}
	#endregion	
	
	
	//是否绑定过，平台判断
	public bool isAndroidBind()
	{
#if UNITY_ANDROID
#if UNITY_AMAZON
		return isBindGP() || isBindFB() || isBindAmazon();
#else
		return isBindGP() || isBindFB();
#endif
#elif UNITY_IPHONE
		return isBindFB();
#else
		return false;
#endif
	}
	
	public bool isBinded()
	{
		bool isBind = false;
#if UNITY_ANDROID
	#if UNITY_AMAZON
            return AmazonID != string.Empty && AmazonID != Defines.UNDEFINED ? true : false;
	#else
			isBind = isAndroidBind();
            if(supportZH())
			{
				isBind = isBind || isBindWX();
			}

            return isBind;
	#endif
#elif UNITY_IPHONE
        return FacebookID != string.Empty && FacebookID != Defines.UNDEFINED ? true : false;
#else
        return false;
#endif
	}
	
		
	//帐号绑定使用
	static public Dictionary<string, object> BindAccountArgs(int type)
	{
		Debug.Log("-----BindAccountArgs begin");
		
		Dictionary<string, object> svrArgs = new Dictionary<string, object>();
		
		string gcID = string.Empty;

        if(type == (int)BindAccountType.BAT_GP)
		{
			gcID = AccountProxy.getGoogleSocialID();
		}
        else if(type == (int)BindAccountType.BAT_WX)
        {
            gcID = AccountProxy.getWXSocialID();
        }
		else
		{
			gcID = GKFB.UserId;
		}
		
		int unixTimeStamp = Utils.UnixTimeStamp();
		int userId = PlayerProxy.Instance.UserId;
		
		string validHash = Utils.Md5Sum(userId.ToString() +
                                        gcID +
                                        unixTimeStamp.ToString() +
                                        AccountProxy.LOGIN_KEY
		                                       );
		svrArgs["user_id"] = userId;
		
		if(type == (int)BindAccountType.BAT_FB)
		{
			svrArgs["fb_id"] = gcID;
		}
		else if(type == (int)BindAccountType.BAT_GC)
		{
			svrArgs["gc_id"] = gcID;
		}
		else if(type == (int)BindAccountType.BAT_GP)
		{
			svrArgs["gg_id"] = gcID;
		}
		else if(type == (int)BindAccountType.BAT_AZON)
		{
			svrArgs["amazon_id"] = gcID;
		}
        else if(type == (int)BindAccountType.BAT_WX)
        {
            svrArgs["wx_id"] = gcID;
        }
		
		svrArgs["t"] = unixTimeStamp;
		svrArgs["v"] = validHash;
		
		Debug.Log("-----BindAccountArgs gc_id:" + gcID + ", type:" + type);
		
		return svrArgs;
	}
	
	//帐号绑定信息获取
	static public Dictionary<string, object> GetAccountInfoArgs(int type)
	{
		Debug.Log("-----GetAccountInfoArgs begin");
		
		Dictionary<string, object> svrArgs = new Dictionary<string, object>();
		
		string gcID = string.Empty;
		
        if(type == (int)BindAccountType.BAT_GP)
		{
			gcID = AccountProxy.getGoogleSocialID();
		}
        else if(type == (int)BindAccountType.BAT_WX)
        {
            gcID = AccountProxy.getWXSocialID();
        }
		else
		{
			gcID = GKFB.UserId;
		}
		
		int unixTimeStamp = Utils.UnixTimeStamp();
		
		string validHash = Utils.Md5Sum(gcID +
                                        unixTimeStamp.ToString() +
                                        AccountProxy.LOGIN_KEY
		                                       );

		if(type == (int)BindAccountType.BAT_FB)
		{
			svrArgs["fb_id"] = gcID;
		}
		else if(type == (int)BindAccountType.BAT_GC)
		{
			svrArgs["gc_id"] = gcID;
		}
		else if(type == (int)BindAccountType.BAT_GP)
		{
			svrArgs["gg_id"] = gcID;
		}
		else if(type == (int)BindAccountType.BAT_AZON)
		{
			svrArgs["amazon_id"] = gcID;
		}
        else if(type == (int)BindAccountType.BAT_WX)
        {
            svrArgs["wx_id"] = gcID;
        }
		
		svrArgs["t"] = unixTimeStamp;
		svrArgs["v"] = validHash;
		
		Debug.Log("-----GetAccountInfoArgs gc_id:" + gcID + ", type:" + type);
		
		return svrArgs;
	}
	
	static public void ResetAccountInfo()
	{
		AccountProxy.LOGIN_TOKEN = string.Empty;
		GKGameVO.kid = GKGameVO.CurrentKid = 0;
		AccountProxy.UserID = 0;
		
		AccountProxy.OrgMobileID = string.Empty;
		
		AccountProxy.FacebookID = string.Empty;
		AccountProxy.GooglePlusID = string.Empty;
		AccountProxy.AmazonID = string.Empty;
		
		AccountProxy.WechatID = string.Empty;
	}
}
