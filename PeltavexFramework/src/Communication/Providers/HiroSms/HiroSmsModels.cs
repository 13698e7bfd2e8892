/*
 * Defines the SMS provider's settings and the JSON contracts for its send endpoint. ApiMode picks
 * the path: Url mode uses UrlApiBaseAddress with a GET query string, and any other mode posts JSON
 * to BaseUrl. The data contracts map properties to the lowercase JSON names the service uses.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;


namespace Peltavex.Framework.Communication.Providers.HiroSms
{
    public class HiroSmsProviderOptions
    {
        public string ApiKey { get; set; }

        public string Token { get; set; }

        public string SenderAddress { get; set; }

        public string SendType { get; set; }

        public string BaseUrl { get; set; }

        public int TimeoutSeconds { get; set; }

        /// <summary>
        /// SendType defaults to the string "1" and the timeout to 30 seconds. SendType stays a
        /// string because the JSON path parses it to an int and the URL path appends it as written.
        /// </summary>
        public HiroSmsProviderOptions()
        {
            SendType = "1";
            TimeoutSeconds = 30;
        }

        public HiroSmsApiMode ApiMode { get; set; }

        public string UrlApiBaseAddress { get; set; }
    }

    [DataContract]
    public class HiroSmsSendRequest
    {
        [DataMember(Name = "from")]
        public string From { get; set; }

        [DataMember(Name = "recipients")]
        public string[] Recipients { get; set; }

        [DataMember(Name = "message")]
        public string Message { get; set; }

        [DataMember(Name = "type")]
        public int Type { get; set; }
    }

    [DataContract]
    internal class HiroSmsSendResponse
    {
        /// <summary>
        /// A send counts as delivered only when this outer status is 200 and Result.Status is 0.
        /// </summary>
        [DataMember(Name = "status")]
        public int Status { get; set; }

        [DataMember(Name = "message")]
        public string Message { get; set; }

        [DataMember(Name = "result")]
        public HiroSmsSendResult Result { get; set; }
    }

    [DataContract]
    internal class HiroSmsSendResult
    {
        [DataMember(Name = "status")]
        public int Status { get; set; }

        [DataMember(Name = "id")]
        public long Id { get; set; }
    }
}
