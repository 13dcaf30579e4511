/*
 * Wraps the Facebook Unity SDK behind static methods and a plain FBResult class, so callers never
 * handle SDK result types. Init, API and LogInWithReadPermissions forward to FB. The callbacks
 * from API and login copy the SDK result's fields into a new FBResult before calling the optional
 * callback. The properties read FB's state directly.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
	/// <summary>
	/// Facebook 平台
	/// </summary>
    public class GKFB {
		//平台结果抽象类
		public class FBResult
		{
			public string RawResult;
			public string Error;
			public bool Cancelled;
			
			/// <summary>
			/// Only API fills ResultList and Texture; after a login they stay null.
			/// </summary>
			public IDictionary<string, object> ResultDictionary;
			public IList<object> ResultList;
			public Texture2D Texture;
		}
		
		public enum PlatformHttpMethod{
			GET,POST,DELETE
		}
		
	    // 是否已初始化
        public static bool IsInitialized
        {
            get {
                return FB.IsInitialized;
            }
        }

        public static void Init(Action onInitComplete = null, Action<bool> onHideUnity = null)
        {
			// Both callbacks are wrapped, so a null onInitComplete or onHideUnity is simply
			// skipped.
			FB.Init (delegate {
					if(onInitComplete != null){
						onInitComplete();
					}
				}
				,
				delegate(bool isGameShown) {
					if(onHideUnity != null){
						onHideUnity(isGameShown);
					}
				});
        }

        public static void ActivateApp()
        {
            FB.ActivateApp();
        }
		//写法与其他平台通用
		public static void API(string query,PlatformHttpMethod method,Action<FBResult> callback = null)
        {
			// The three enum values map one to one onto the SDK's HttpMethod; GET is only the
			// starting value.
			HttpMethod hm = HttpMethod.GET;
			switch(method){
				case PlatformHttpMethod.GET:
				hm = HttpMethod.GET;break;
				case PlatformHttpMethod.POST:
				hm = HttpMethod.POST;break;
				case PlatformHttpMethod.DELETE:
				hm = HttpMethod.DELETE;break;
			}
			
			// The trailing null is the form-data argument, so no form fields are sent.
			FB.API (query, hm, delegate (IGraphResult receive) {
				FBResult r = new FBResult();
				r.Cancelled = receive.Cancelled;
				r.Error = receive.Error;
				r.RawResult = receive.RawResult;
				r.ResultDictionary = receive.ResultDictionary;
				r.ResultList = receive.ResultList;
				r.Texture = receive.Texture;
				if(callback != null){
					callback(r);
				}
			}, null);
        }
		
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null,Action<FBResult> callback = null)
        {
            // permissions is passed through as is, including null.
            FB.LogInWithReadPermissions(permissions, delegate (ILoginResult receive) {
				FBResult r = new FBResult();
				r.Cancelled = receive.Cancelled;
				r.Error = receive.Error;
				r.RawResult = receive.RawResult;
				r.ResultDictionary = receive.ResultDictionary;
				if(callback != null){
					callback(r);
				}
			});
        }

        public static bool IsLoggedIn
        {
            get {
                return FB.IsLoggedIn;
            }
        }

        public static void LogOut()
        {
            FB.LogOut();
        }

		public static string UserId{
			get{
				// CurrentAccessToken is null while no one is logged in, so check IsLoggedIn before
				// reading this.
				return AccessToken.CurrentAccessToken.UserId;
			}
		}
    }
