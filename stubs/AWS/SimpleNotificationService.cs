// Stand-in for the AWS SDK's push notification client (Amazon.SimpleNotificationService), not the
// service: it keeps endpoints, topics and subscriptions in memory, and each call completes through
// its callback with a response made from the request (ARNs built from the region and the names).
using System;
using System.Collections.Generic;
using Amazon.Runtime;
using Amazon.SimpleNotificationService.Model;

namespace Amazon.SimpleNotificationService
{
    public interface IAmazonSimpleNotificationService
    {
        void CreatePlatformEndpointAsync(CreatePlatformEndpointRequest request, AmazonServiceCallback<CreatePlatformEndpointRequest, CreatePlatformEndpointResponse> callback);
        void SetEndpointAttributesAsync(SetEndpointAttributesRequest request, AmazonServiceCallback<SetEndpointAttributesRequest, SetEndpointAttributesResponse> callback);
        void DeleteEndpointAsync(DeleteEndpointRequest request, AmazonServiceCallback<DeleteEndpointRequest, DeleteEndpointResponse> callback);
        void CreateTopicAsync(string name, AmazonServiceCallback<CreateTopicRequest, CreateTopicResponse> callback);
        void DeleteTopicAsync(string topicArn, AmazonServiceCallback<DeleteTopicRequest, DeleteTopicResponse> callback);
        void ListSubscriptionsByTopicAsync(string topicArn, AmazonServiceCallback<ListSubscriptionsByTopicRequest, ListSubscriptionsByTopicResponse> callback);
        void SubscribeAsync(SubscribeRequest request, AmazonServiceCallback<SubscribeRequest, SubscribeResponse> callback);
        void UnsubscribeAsync(string subscriptionArn, AmazonServiceCallback<UnsubscribeRequest, UnsubscribeResponse> callback);
    }

    public class AmazonSimpleNotificationServiceClient : IAmazonSimpleNotificationService
    {
        readonly string m_ArnPrefix;
        readonly Dictionary<string, Dictionary<string, string>> m_Endpoints = new Dictionary<string, Dictionary<string, string>>();
        readonly Dictionary<string, List<Subscription>> m_Topics = new Dictionary<string, List<Subscription>>();

        /// <summary>
        /// Credentials are ignored and nothing is sent anywhere, unlike the SDK client, which signs
        /// and sends each request; topic ARNs carry "local" where SNS puts the account id.
        /// </summary>
        public AmazonSimpleNotificationServiceClient(AWSCredentials credentials, RegionEndpoint region)
        {
            m_ArnPrefix = "arn:aws:sns:" + region.SystemName + ":local:";
        }

        /// <summary>
        /// The callback runs at once on the calling thread, before the Async method returns, unlike
        /// the SDK, whose callback comes after the service replies; RequestId is a fresh GUID, not
        /// one the service gave.
        /// </summary>
        static void Complete<TReq, TResp>(TReq request, TResp response, Exception exception, AmazonServiceCallback<TReq, TResp> callback)
            where TReq : AmazonWebServiceRequest where TResp : AmazonWebServiceResponse
        {
            if (response != null)
                response.ResponseMetadata = new ResponseMetadata { RequestId = Guid.NewGuid().ToString() };
            if (callback != null)
                callback(new AmazonServiceResult<TReq, TResp>(request, response, exception));
        }

        public void CreatePlatformEndpointAsync(CreatePlatformEndpointRequest request, AmazonServiceCallback<CreatePlatformEndpointRequest, CreatePlatformEndpointResponse> callback)
        {
            // SNS gives an endpoint ARN an id of its own; here it is the application ARN with the
            // device token appended.
            string arn = request.PlatformApplicationArn.Replace(":app/", ":endpoint/") + "/" + request.Token;
            if (!m_Endpoints.ContainsKey(arn))
                m_Endpoints[arn] = new Dictionary<string, string>();
            Complete(request, new CreatePlatformEndpointResponse { EndpointArn = arn }, null, callback);
        }

        public void SetEndpointAttributesAsync(SetEndpointAttributesRequest request, AmazonServiceCallback<SetEndpointAttributesRequest, SetEndpointAttributesResponse> callback)
        {
            Dictionary<string, string> attributes;
            if (!m_Endpoints.TryGetValue(request.EndpointArn, out attributes))
            {
                // A missing endpoint gives KeyNotFoundException here, where SNS answers with its
                // NotFoundException; the same holds for the missing topics below.
                Complete(request, (SetEndpointAttributesResponse)null, new KeyNotFoundException("Endpoint does not exist: " + request.EndpointArn), callback);
                return;
            }
            foreach (var pair in request.Attributes)
                attributes[pair.Key] = pair.Value;
            Complete(request, new SetEndpointAttributesResponse(), null, callback);
        }

        public void DeleteEndpointAsync(DeleteEndpointRequest request, AmazonServiceCallback<DeleteEndpointRequest, DeleteEndpointResponse> callback)
        {
            m_Endpoints.Remove(request.EndpointArn);
            Complete(request, new DeleteEndpointResponse(), null, callback);
        }

        public void CreateTopicAsync(string name, AmazonServiceCallback<CreateTopicRequest, CreateTopicResponse> callback)
        {
            // Any name is taken; SNS rejects names outside its allowed characters and length.
            string arn = m_ArnPrefix + name;
            if (!m_Topics.ContainsKey(arn))
                m_Topics[arn] = new List<Subscription>();
            Complete(new CreateTopicRequest { Name = name }, new CreateTopicResponse { TopicArn = arn }, null, callback);
        }

        public void DeleteTopicAsync(string topicArn, AmazonServiceCallback<DeleteTopicRequest, DeleteTopicResponse> callback)
        {
            m_Topics.Remove(topicArn);
            Complete(new DeleteTopicRequest { TopicArn = topicArn }, new DeleteTopicResponse(), null, callback);
        }

        public void ListSubscriptionsByTopicAsync(string topicArn, AmazonServiceCallback<ListSubscriptionsByTopicRequest, ListSubscriptionsByTopicResponse> callback)
        {
            var request = new ListSubscriptionsByTopicRequest { TopicArn = topicArn };
            List<Subscription> subscriptions;
            // All subscriptions come in one response with no NextToken, while SNS returns them in
            // pages.
            if (!m_Topics.TryGetValue(topicArn, out subscriptions))
                Complete(request, (ListSubscriptionsByTopicResponse)null, new KeyNotFoundException("Topic does not exist: " + topicArn), callback);
            else
                Complete(request, new ListSubscriptionsByTopicResponse { Subscriptions = new List<Subscription>(subscriptions) }, null, callback);
        }

        public void SubscribeAsync(SubscribeRequest request, AmazonServiceCallback<SubscribeRequest, SubscribeResponse> callback)
        {
            List<Subscription> subscriptions;
            if (!m_Topics.TryGetValue(request.TopicArn, out subscriptions))
            {
                Complete(request, (SubscribeResponse)null, new KeyNotFoundException("Topic does not exist: " + request.TopicArn), callback);
                return;
            }
            var subscription = new Subscription
            {
                SubscriptionArn = request.TopicArn + ":" + Guid.NewGuid().ToString(),
                TopicArn = request.TopicArn,
                Protocol = request.Protocol,
                Endpoint = request.Endpoint
            };
            subscriptions.Add(subscription);
            Complete(request, new SubscribeResponse { SubscriptionArn = subscription.SubscriptionArn }, null, callback);
        }

        public void UnsubscribeAsync(string subscriptionArn, AmazonServiceCallback<UnsubscribeRequest, UnsubscribeResponse> callback)
        {
            foreach (List<Subscription> subscriptions in m_Topics.Values)
                subscriptions.RemoveAll(s => s.SubscriptionArn == subscriptionArn);
            Complete(new UnsubscribeRequest { SubscriptionArn = subscriptionArn }, new UnsubscribeResponse(), null, callback);
        }
    }
}

namespace Amazon.SimpleNotificationService.Model
{
    public class CreatePlatformEndpointRequest : AmazonWebServiceRequest
    {
        public string Token { get; set; }
        public string PlatformApplicationArn { get; set; }
    }

    public class CreatePlatformEndpointResponse : AmazonWebServiceResponse
    {
        public string EndpointArn { get; set; }
    }

    public class SetEndpointAttributesRequest : AmazonWebServiceRequest
    {
        public Dictionary<string, string> Attributes { get; set; }
        public string EndpointArn { get; set; }
    }

    public class SetEndpointAttributesResponse : AmazonWebServiceResponse { }

    public class DeleteEndpointRequest : AmazonWebServiceRequest
    {
        public string EndpointArn { get; set; }
    }

    public class DeleteEndpointResponse : AmazonWebServiceResponse { }

    public class CreateTopicRequest : AmazonWebServiceRequest
    {
        public string Name { get; set; }
    }

    public class CreateTopicResponse : AmazonWebServiceResponse
    {
        public string TopicArn { get; set; }
    }

    public class DeleteTopicRequest : AmazonWebServiceRequest
    {
        public string TopicArn { get; set; }
    }

    public class DeleteTopicResponse : AmazonWebServiceResponse { }

    public class ListSubscriptionsByTopicRequest : AmazonWebServiceRequest
    {
        public string TopicArn { get; set; }
    }

    public class ListSubscriptionsByTopicResponse : AmazonWebServiceResponse
    {
        public List<Subscription> Subscriptions { get; set; }
    }

    public class Subscription
    {
        public string SubscriptionArn { get; set; }
        public string TopicArn { get; set; }
        public string Protocol { get; set; }
        public string Endpoint { get; set; }
    }

    public class SubscribeRequest : AmazonWebServiceRequest
    {
        public string TopicArn { get; set; }
        public string Protocol { get; set; }
        public string Endpoint { get; set; }
    }

    public class SubscribeResponse : AmazonWebServiceResponse
    {
        public string SubscriptionArn { get; set; }
    }

    public class UnsubscribeRequest : AmazonWebServiceRequest
    {
        public string SubscriptionArn { get; set; }
    }

    public class UnsubscribeResponse : AmazonWebServiceResponse { }
}
