using Amazon;

/// <summary>
/// Fixed platform identifiers and keys for push, analytics and store rating.
/// </summary>
public class GKPlatformConsts
{
    /// <summary>
    /// cognito IDENTITY_POOL_ID
    /// </summary>
    public static string IDENTITY_POOL_ID
    {
        get
        {
            return "YOUR_COGNITO_IDENTITY_POOL_ID";
        }
    }

    /// <summary>
    /// IOS PlatformApplication ARN
    /// </summary>
    public static string IOS_PLATFORM_APPLICATION_ARN
    {
        get
        {
            // Sandbox APNS endpoint; the release one is below.
            return "arn:aws:sns:eu-west-1:YOUR_AWS_ACCOUNT_ID:app/APNS_SANDBOX/arab_rage_of_kings";
        }
    }

    /// <summary>
    /// IOS PlatformApplication ARN
    /// </summary>
    public static string IOS_PLATFORM_APPLICATION_ARN_RELEASE
    {
        get
        {
            return "arn:aws:sns:eu-west-1:YOUR_AWS_ACCOUNT_ID:app/APNS/arab_rage_of_kings";
        }
    }

    /// <summary>
    /// ANDROID PlatformApplication ARN
    /// </summary>
    public static string ANDROID_PLATFORM_APPLICATION_ARN
    {
        get
        {
            return "arn:aws:sns:eu-west-1:YOUR_AWS_ACCOUNT_ID:app/GCM/arab_rage_of_kings";
        }
    }

    /// <summary>
    /// GOOGLE Console Project ID
    /// Global Unique ID for Google Cloud Messaging
    /// </summary>
    public static string GOOGLE_CONSOLE_PROJECT_ID
    {
        get
        {
            return "YOUR_GOOGLE_CONSOLE_PROJECT_ID";
        }
    }

    /// <summary>
    /// Amazon services use a region parameter to determine which service 
    /// infrastructure should receive web service requests. Select a region close
    /// to you to minimize latency between your application and Amazon.
    /// More information at http://aws.amazon.com/about-aws/globalinfrastructure/
    /// </summary>
    public static string CognitoIdentityRegion
    {
        get
        {
            // Cognito and SNS both use the EU West 1 region.
            return RegionEndpoint.EUWest1.SystemName;
        }
    }

    /// <summary>
    /// Amazon services use a region parameter to determine which service 
    /// infrastructure should receive web service requests. Select a region close
    /// to you to minimize latency between your application and Amazon.
    /// More information at http://aws.amazon.com/about-aws/globalinfrastructure/
    /// </summary>
    public static string SNSRegion
    {
        get
        {
            return RegionEndpoint.EUWest1.SystemName;
        }
    }
	
	public static bool isHelpshiftRate {
		get {
			return true;
		}
	}
	
	public static string RATEAPPWITHURL_IOS {
		get {
			return "itms-apps://itunes.apple.com/app/idYOUR_IOS_APP_ID";
		}
	}
	
	public static string RATEAPPWITHURL_ANDROID {
		get {
			return "market://details?id=com.eltanix.molook";
		}
	}

	public static string APPSFLYER_KEY { 
		get { 
			return "YOUR_APPSFLYER_DEV_KEY";
		} 
	}              

	public static string APPSFLYER_APPID_IOS {
		get {
			return "YOUR_IOS_APP_ID";
		}
	}

	public static string APPSFLYER_APPID_ANDROID {
		get {
            return "com.eltanix.molook";
		}
	}

	public static string ANDROID_NOTIFICATION_ICON {
		get {
            return "notify_icon_large";
		}
	}

	/// <summary>
	/// Always true.
	/// </summary>
	public static bool isAppsFlayerOpen { get { return true;}}

}
