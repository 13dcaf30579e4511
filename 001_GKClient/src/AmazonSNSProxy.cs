/*
 * Registers this device with Amazon SNS for push notifications and manages one SNS topic per
 * player and topic type. A lazily created singleton builds Cognito credentials and a single SNS
 * client on first use, using the platform constants. When a platform endpoint is created, its ARN
 * goes into _endpointArn, is reported through NetProxy.OnSNSSettings, and is then enabled; the
 * topic methods later reuse that ARN to subscribe. Opening a topic creates "playerId_TYPE",
 * records its ARN in topicarns, and subscribes only if the topic has no subscriptions yet; closing
 * a topic deletes the recorded ARN that ends in the type. Every SNS call is asynchronous, so the
 * lists and _endpointArn change only when the callbacks run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SELSAVIO;

using Amazon.SimpleNotificationService;
using Amazon.SimpleNotificationService.Model;
using Amazon.CognitoIdentity;
using Amazon;
using Amazon.Runtime;

public class AmazonSNSProxy
{
	/// <summary>
	/// Fixed set of topic types that OpenTopicAsync and closeTopicAsync accept; isTopicType
	/// compares with exact, case-sensitive string equality.
	/// </summary>
	public static string[] TOPIC_TYPE = {"WORLDMAP", "ALLIANCE", "ALLIANCE_WAR", "RESOURCE", "SOCIAL", "EVENT", "BONUS"};

	private static AmazonSNSProxy _instance = null;
	/// <summary>
	/// Created on first access, without locking.
	/// </summary>
	public static AmazonSNSProxy Instance { 
		get { 
			if (_instance == null){
				_instance = new AmazonSNSProxy();
			}
			return _instance; 
		} 
	}
	/// <summary>
	/// Looked up by system name on every read, so a change to the constant takes effect without
	/// rebuilding anything here.
	/// </summary>
	public RegionEndpoint _CognitoIdentityRegion {
		get {
			return RegionEndpoint.GetBySystemName (GKPlatformConsts.CognitoIdentityRegion);
		}
	}

	public RegionEndpoint _SNSRegion {
		get {
			return RegionEndpoint.GetBySystemName(GKPlatformConsts.SNSRegion);
		}
	}
	/// <summary>
	/// ARN of this device's platform endpoint. It is null until a CreatePlatformEndpoint call
	/// succeeds, and each later success overwrites it. createTopicAsync checks it to choose between
	/// subscribing directly and creating an endpoint from the device token first.
	/// </summary>
	private string _endpointArn;

    /// <summary>
    /// ARNs of topics created in this session. isTopicarn and closeTopicAsync find them by suffix
    /// match against a topic type.
    /// </summary>
    private List<string> topicarns = new List<string> ();
	/// <summary>
	/// Subscription ARNs gathered from Subscribe responses and from topic subscription listings;
	/// Contains checks keep duplicates out, and unsubscribeAsync removes entries on success.
	/// </summary>
	private List<string> subscribearns = new List<string> ();

	/// <summary>
	/// Built once from the identity pool and the Cognito region, then shared by SnsClient.
	/// </summary>
	AWSCredentials Credentials {
		get {
			if (_credentials == null) {
				_credentials = new CognitoAWSCredentials (
					GKPlatformConsts.IDENTITY_POOL_ID, // Identity pool ID
					_CognitoIdentityRegion // Region
				);
			}
			return _credentials;
		}
	}
	private AWSCredentials _credentials;


	/// <summary>
	/// One client per proxy instance, created on first use with Credentials and the SNS region.
	/// </summary>
	IAmazonSimpleNotificationService SnsClient {
		get {
			if (_snsClient == null) {
				_snsClient = new AmazonSimpleNotificationServiceClient (Credentials, _SNSRegion);
			}
			return _snsClient;
		}
	}
	private IAmazonSimpleNotificationService _snsClient;
	

	/// <summary> 
	///  creates Platform endpoint again for receiving push notification for Android token. 
	/// </summary> 
    
	public void CreatePlatformEndpointAsync(string regId, string ResultText){
		// Android path: ResultText is a prefix from the caller, and on success the endpoint ARN is
		// appended to it for the log line.
		SnsClient.CreatePlatformEndpointAsync (new CreatePlatformEndpointRequest () {
			Token = regId,
			PlatformApplicationArn = GKPlatformConsts.ANDROID_PLATFORM_APPLICATION_ARN
		}, (AmazonServiceResult<CreatePlatformEndpointRequest, CreatePlatformEndpointResponse> resultObject) => {
			if (resultObject.Exception == null) {
				CreatePlatformEndpointResponse result = resultObject.Response;
				_endpointArn = result.EndpointArn;

                // Only the endpoint ARN carries a value here; the remaining seven arguments are
                // all -1 and the completion callback is empty.
                NetProxy.Instance.OnSNSSettings(_endpointArn, -1, -1, -1, -1, -1, -1, -1, () => {});

                ResultText += string.Format ("Platform endpoint arn is = {0}", result.EndpointArn);
				Debug.Log (ResultText);
				// Runs after the ARN is stored, so the endpoint just created is the one set to
				// enabled.
				enableEndpoint(_endpointArn);
			} else {
				// On failure _endpointArn keeps whatever value it had before.
				Debug.Log (resultObject.Exception.ToString ());
			}
		}
		);
	}

	/// <summary>
	/// Sends a single attribute, Enabled = "true". The parameter shadows the field of the same
	/// name, so the ARN passed in is the one used.
	/// </summary>
	private void enableEndpoint(string _endpointArn){
		var attr = new Dictionary<string, string> ();
		attr ["Enabled"] = "true";

		SnsClient.SetEndpointAttributesAsync (new SetEndpointAttributesRequest () {
			Attributes = attr,
			EndpointArn = _endpointArn
		}, (AmazonServiceResult<SetEndpointAttributesRequest, SetEndpointAttributesResponse> resultObject) => {
			SetEndpointAttributesResponse result = resultObject.Response;
			Debug.Log(result.ToString());
        }
		);
	}

	/// <summary> 
	///  Delete an endpoint with the generated endpoint arn. 
	/// </summary> 
	public void UnregisterDevice(){
		// Does nothing until an endpoint exists; the callback logs only on success and leaves
		// _endpointArn unchanged.
		if (!string.IsNullOrEmpty (_endpointArn)) {
			SnsClient.DeleteEndpointAsync (new DeleteEndpointRequest () {
				EndpointArn = _endpointArn
			}, (AmazonServiceResult<DeleteEndpointRequest, DeleteEndpointResponse> resultObject) => {
				if (resultObject.Exception == null) {
					Debug.Log ("$$$---Deleted the endpoint. You will not get any new notifications");
				}
			}
			);
		}
	}

	/// <summary> 
	///  creates Platform endpoint again for receiving push notification for Ios tokens. 
	/// </summary> 
	public void CreatePlatformEndpointAsync( String deviceToken){
		string ResultText = string.Format ("$$$---Your device token is = {0}", deviceToken);
		// iOS path: GKVersion.IsDev picks the development or the release platform application.
		// Failures reach no log line.
		SnsClient.CreatePlatformEndpointAsync (new CreatePlatformEndpointRequest () {
			Token = deviceToken,
			PlatformApplicationArn = GKVersion.IsDev? GKPlatformConsts.IOS_PLATFORM_APPLICATION_ARN:GKPlatformConsts.IOS_PLATFORM_APPLICATION_ARN_RELEASE
		}, (AmazonServiceResult<CreatePlatformEndpointRequest, CreatePlatformEndpointResponse> resultObject) => {
			if (resultObject.Exception == null) {
				CreatePlatformEndpointResponse result = resultObject.Response;
				_endpointArn = result.EndpointArn;

				NetProxy.Instance.OnSNSSettings(_endpointArn, -1, -1, -1, -1, -1, -1, -1, () => {});

				ResultText += string.Format ("\n Subscribed to Platform endpoint arn = {0}", result.EndpointArn);
				Debug.Log (ResultText);
				enableEndpoint(_endpointArn);
			}
        }
		);
	}

	public void OpenTopicAsync(string topicType, string deviceToken){
		// Checks run in order: an unknown type returns (isTopicType has already logged it), then a
		// type whose ARN is already recorded returns without a new CreateTopic call.
		if (!isTopicType(topicType)) {
			return;
		}
		if (isTopicarn(topicType)) {
			Debug.Log ("$$$---Topic: " + topicType + " already been opened.");
			return;
		}
		createTopicAsync (topicType, deviceToken);
	}

	public void closeTopicAsync(string topicType){
		if (!isTopicType(topicType)) {
			return;
		}
		if (!isTopicarn(topicType)) {
			Debug.Log ("$$$---Topic: " + topicType + " already been closed.");
			return;
		}
		// Deletes only the first matching ARN. The entry leaves topicarns later, in
		// deleteTopicAsync's callback.
		foreach (string topicarn in topicarns) {
			if(topicarn.EndsWith(topicType)){
				deleteTopicAsync(topicarn);
				break;
			}
		}
	}		

	/// <summary> 
	/// Create a topic. 
	/// </summary> 
	public void createTopicAsync(string topicType, string deviceToken){
		if (!string.IsNullOrEmpty (topicType)) {
			// The topic name is the player id, an underscore and the type; for example, player
			// 1234 with "EVENT" gives "1234_EVENT". The ARN is recorded and subscriptions are
			// checked only the first time that ARN is seen.
			SnsClient.CreateTopicAsync (PlayerProxy.Instance.playerId+"_"+topicType, (AmazonServiceResult<CreateTopicRequest, CreateTopicResponse> resultObject) => {
				if (resultObject.Exception == null) {
					CreateTopicResponse resp = resultObject.Response;
					if(!topicarns.Contains(resp.TopicArn)){
						topicarns.Add (resp.TopicArn);
						SnsClient.ListSubscriptionsByTopicAsync (resp.TopicArn, (AmazonServiceResult<ListSubscriptionsByTopicRequest, ListSubscriptionsByTopicResponse> resultObject3) => {
							Boolean isSubscribed = false;
							if(resultObject3.Exception == null){
								List<Subscription> listSubscription = resultObject3.Response.Subscriptions;
								// Any existing subscription counts as subscribed, whatever
								// endpoint it belongs to. Its ARNs are recorded and no new
								// subscription is made.
								isSubscribed = listSubscription!=null && listSubscription.Count>0;
								if(isSubscribed){
									foreach (Subscription s in listSubscription) {
										if(!subscribearns.Contains (s.SubscriptionArn))
											subscribearns.Add (s.SubscriptionArn);
									}
								}
							}
							
							// If the listing call failed, isSubscribed stays false, so a
							// subscription is still attempted.
							if(!isSubscribed) {
			                   if (_endpointArn != null) {
			                       subscribeAsync (resp.TopicArn, _endpointArn);
			                   } else {
			                       subscribeAsyncWithDeviceToken (resp.TopicArn, deviceToken);
			                   }
                        }
						});
					}
					// Logged on every successful CreateTopic, including when the ARN was already
					// recorded.
					Debug.Log ("$$$---Create Topic: " + resp.TopicArn);

				} else {
					Debug.Log ("$$$---Create Topic: " + resultObject.Exception.ToString());
				}
			});

		}
	}

	/// <summary> 
	///  Delete the created topic. 
	/// </summary> 
	private void deleteTopicAsync(string topicArn){
		if (!string.IsNullOrEmpty (topicArn)) {
			SnsClient.DeleteTopicAsync (topicArn, (AmazonServiceResult<DeleteTopicRequest, DeleteTopicResponse> resultObject) => {
				if (resultObject.Exception == null) {
					// Removed from topicarns only after the service confirms the delete, so
					// isTopicarn still matches the type until then.
					topicarns.Remove(topicArn);
                    Debug.Log ("$$$---Deleted Topic: " + topicArn);
				}
			}
			);
		}
	}


	/// <summary> 
	///  Register to a topic using the generated endpoint arn. 
	/// </summary> 
	public void subscribeAsyncWithDeviceToken(string TopicArn, string deviceToken){
		// With a known endpoint it subscribes at once, and it then still creates an endpoint from
		// deviceToken; on success that call overwrites _endpointArn and subscribes the topic with
		// it.
		if (_endpointArn != null) {
			subscribeAsync (TopicArn, _endpointArn);
		}
		SnsClient.CreatePlatformEndpointAsync (new CreatePlatformEndpointRequest () {
			Token = deviceToken,
			PlatformApplicationArn = GKVersion.IsDev? GKPlatformConsts.IOS_PLATFORM_APPLICATION_ARN:GKPlatformConsts.IOS_PLATFORM_APPLICATION_ARN_RELEASE
		}, (AmazonServiceResult<CreatePlatformEndpointRequest, CreatePlatformEndpointResponse> resultObject2) => {
			if (resultObject2.Exception == null) {
				_endpointArn = resultObject2.Response.EndpointArn;
				subscribeAsync (TopicArn, _endpointArn);
			} 
		}
		);
	}

	/// <summary> 
	///  Register to a topic using the generated endpoint arn. 
	/// </summary> 
	private void subscribeAsync(string TopicArn, string EndpointArn){
		// The "application" protocol delivers topic messages to the mobile platform endpoint given
		// in Endpoint.
		SnsClient.SubscribeAsync (new SubscribeRequest(){
			TopicArn = TopicArn,
			Protocol = "application",
			Endpoint = EndpointArn
		}, (AmazonServiceResult<SubscribeRequest, SubscribeResponse> resultObject) => {
			if (resultObject.Exception == null) {
				SubscribeResponse resp = resultObject.Response;
				if(!subscribearns.Contains (resp.SubscriptionArn))
					subscribearns.Add (resp.SubscriptionArn);
                Debug.Log ("$$$---Subscribe: " + resp.SubscriptionArn);
			} else {
				Debug.Log ("$$$---Subscribe: " + resultObject.Exception.ToString());
			}
		}
		);
	}

	/// <summary> 
	///  Unregister from your topic, based on subscription arn. 
	/// </summary> 
	private void unsubscribeAsync(string subscriptionArn){

		// The ARN leaves subscribearns only when the call succeeds, so a failed unsubscribe keeps
		// it listed.
		SnsClient.UnsubscribeAsync (subscriptionArn, (AmazonServiceResult<UnsubscribeRequest, UnsubscribeResponse> resultObject) => {
			if (resultObject.Exception == null) {
				subscribearns.Remove(subscriptionArn);
				UnsubscribeResponse result = resultObject.Response;
                Debug.Log ("$$$---Unsubscribe: " + result.ResponseMetadata);
			} else {
				Debug.Log ("$$$---Unsubscribe: " + resultObject.Exception.ToString());
			}
			
		}
		);
	}

	/// <summary>
	/// Linear scan over TOPIC_TYPE that logs the type when no entry matches.
	/// </summary>
	bool isTopicType(string topicType){
		bool istopic = false;
		foreach (string s in TOPIC_TYPE) {
			if(s==topicType){
				istopic = true;
				break;
			}
		}
		if (!istopic) {
			Debug.Log ("$$$---Don't find topic type: " + topicType);
		}
		return istopic;
	}


	/// <summary>
	/// True when any recorded topic ARN ends with the given type string.
	/// </summary>
	bool isTopicarn(string topicType){
		bool istopic = false;
		foreach (string topicarn in topicarns) {
			if(topicarn.EndsWith(topicType)){
				istopic = true;
				break;
			}
		}
		return istopic;
	}
}
