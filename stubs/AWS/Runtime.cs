// Stand-in for the AWS SDK for the engine (Amazon, Amazon.Runtime, Amazon.CognitoIdentity), not the
// SDK: regions, credentials and the callback form of its asynchronous calls.
using System;
using System.Collections.Generic;

namespace Amazon
{
    public class RegionEndpoint
    {
        static readonly Dictionary<string, RegionEndpoint> s_BySystemName = new Dictionary<string, RegionEndpoint>();

        public static readonly RegionEndpoint EUWest1 = GetBySystemName("eu-west-1");

        RegionEndpoint(string systemName) { SystemName = systemName; }

        public string SystemName { get; private set; }

        public static RegionEndpoint GetBySystemName(string systemName)
        {
            RegionEndpoint region;
            if (!s_BySystemName.TryGetValue(systemName, out region))
                s_BySystemName[systemName] = region = new RegionEndpoint(systemName);
            return region;
        }
    }
}

namespace Amazon.Runtime
{
    public abstract class AWSCredentials
    {
    }

    public class ResponseMetadata
    {
        public string RequestId { get; set; }
        public override string ToString() { return "RequestId: " + RequestId; }
    }

    public class AmazonWebServiceRequest
    {
    }

    public class AmazonWebServiceResponse
    {
        public ResponseMetadata ResponseMetadata { get; set; }
    }

    public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject)
        where TRequest : AmazonWebServiceRequest where TResponse : AmazonWebServiceResponse;

    public class AmazonServiceResult<TRequest, TResponse>
        where TRequest : AmazonWebServiceRequest where TResponse : AmazonWebServiceResponse
    {
        public AmazonServiceResult(TRequest request, TResponse response, Exception exception)
        {
            Request = request;
            Response = response;
            Exception = exception;
        }

        public TRequest Request { get; private set; }
        public TResponse Response { get; private set; }
        public Exception Exception { get; private set; }
    }
}

namespace Amazon.CognitoIdentity
{
    /// <summary>
    /// Names the identity pool; the stand-in has no identity service to ask.
    /// </summary>
    public class CognitoAWSCredentials : Amazon.Runtime.AWSCredentials
    {
        public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
        {
            IdentityPoolId = identityPoolId;
            Region = region;
        }

        public string IdentityPoolId { get; private set; }
        public RegionEndpoint Region { get; private set; }
    }
}
