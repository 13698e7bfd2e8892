/*
 * Sends SMS through the Kavenegar HTTP API and reads account details from it. Send validates the
 * message and options, then blocks on SendAsync, which builds a GET URL with the API key as a path
 * segment and sender, receptor and body as escaped query values, and turns the HTTP status into
 * the result. Every exception in that path becomes a failed result with status code "Exception"
 * instead of propagating. GetAccountInfoAsync works on its own: it calls the account endpoint,
 * parses the JSON into the nested response types and throws when anything is wrong.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;

namespace Peltavex.Framework.Communication.Providers.Kavenegar
{
    public class KavenegarProvider : ICommunicationProvider
    {
        private readonly KavenegarProviderOptions options;

        public KavenegarProvider(KavenegarProviderOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            this.options = options;
        }

        public CommunicationProviderResult Send(CommunicationMessage message)
        {
            try
            {
                // Validation runs before any network call; its exceptions are caught below like
                // send errors.
                ValidateMessage(message);

                var task = SendAsync(message);

                // GetAwaiter().GetResult() blocks the caller and rethrows the original exception
                // rather than an AggregateException; the ConfigureAwait(false) calls inside
                // SendAsync keep its continuations off the caller's context while it is blocked.
                return task.GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                // CommunicationWorker shows Message before ProviderStatusCode, so the exception
                // text becomes the stored failure reason.
                return new CommunicationProviderResult
                {
                    IsSuccess = false,
                    Message = ex.Message,
                    ProviderStatusCode = "Exception"
                };
            }
        }

        private async Task<CommunicationProviderResult> SendAsync(CommunicationMessage message)
        {
            var senderAddress = GetSenderAddress(message);
            var requestUrl = BuildRequestUrl(
                senderAddress,
                message.Recipient.Mobile,
                message.Body);

            using (var client = new HttpClient())
            {
                // TimeoutSeconds has already been checked to be above zero; an expired timeout
                // throws and is reported through Send's catch.
                client.Timeout = TimeSpan.FromSeconds(options.TimeoutSeconds);

                var response = await client
                    .GetAsync(requestUrl)
                    .ConfigureAwait(false);

                var rawResponse = await response.Content
                    .ReadAsStringAsync()
                    .ConfigureAwait(false);

                // Success depends only on the HTTP status, and the body is kept unparsed in
                // RawResponse; status 200 is stored as the text "200".
                return new CommunicationProviderResult
                {
                    IsSuccess = response.IsSuccessStatusCode,
                    ProviderStatusCode = Convert.ToInt32(response.StatusCode).ToString(),
                    Message = response.IsSuccessStatusCode
                        ? "پیام با موفقیت به کاوه‌نگار ارسال شد."
                        : "ارسال پیام به کاوه‌نگار ناموفق بود.",
                    RawResponse = rawResponse
                };
            }
        }

        /// <summary>
        /// The message's own sender, trimmed, wins; otherwise the configured sender is returned as
        /// it is.
        /// </summary>
        private string GetSenderAddress(CommunicationMessage message)
        {
            if (!string.IsNullOrWhiteSpace(message.SenderAddress))
            {
                return message.SenderAddress.Trim();
            }

            return options.SenderAddress;
        }

        private string BuildRequestUrl(string senderAddress, string receptor, string message)
        {
            // Trailing slashes are removed so the path joins cleanly; a BaseUrl ending in "/v1/"
            // gives ".../v1/<escaped key>/sms/send.json?...".
            var baseUrl = options.BaseUrl.TrimEnd('/');

            return string.Format(
                "{0}/{1}/sms/send.json?sender={2}&receptor={3}&message={4}",
                baseUrl,
                Uri.EscapeDataString(options.ApiKey),
                Uri.EscapeDataString(senderAddress ?? string.Empty),
                Uri.EscapeDataString(receptor),
                Uri.EscapeDataString(message));
        }

        /// <summary>
        /// Checks run in order and the first failure throws: message, ApiKey, recipient mobile,
        /// body, resolved sender, then a positive timeout.
        /// </summary>
        private void ValidateMessage(CommunicationMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            if (string.IsNullOrWhiteSpace(options.ApiKey))
            {
                throw new InvalidOperationException("ApiKey کاوه‌نگار مشخص نشده است.");
            }

            if (message.Recipient == null || string.IsNullOrWhiteSpace(message.Recipient.Mobile))
            {
                throw new InvalidOperationException("شماره گیرنده مشخص نشده است.");
            }

            if (string.IsNullOrWhiteSpace(message.Body))
            {
                throw new InvalidOperationException("متن پیام مشخص نشده است.");
            }

            if (string.IsNullOrWhiteSpace(GetSenderAddress(message)))
            {
                throw new InvalidOperationException("شماره فرستنده مشخص نشده است.");
            }

            if (options.TimeoutSeconds <= 0)
            {
                throw new InvalidOperationException("زمان انتظار Provider معتبر نیست.");
            }
        }

        public async Task<KavenegarAccountInfo> GetAccountInfoAsync()
        {
            if (string.IsNullOrWhiteSpace(options.ApiKey))
            {
                throw new InvalidOperationException("API Key کاوه نگار مشخص نشده است.");
            }

            // A blank BaseUrl falls back to the default endpoint here, while the send path uses
            // BaseUrl as configured.
            var baseUrl = string.IsNullOrWhiteSpace(options.BaseUrl)
                ? "https://api.kavenegar.com/v1"
                : options.BaseUrl.TrimEnd('/');

            var url = baseUrl + "/" + options.ApiKey + "/account/info.json";

            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(options.TimeoutSeconds);

                var response = await client.GetAsync(url).ConfigureAwait(false);
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                // The body is read before the status check, but a non-success status throws before
                // any parsing.
                if (!response.IsSuccessStatusCode)
                {
                    throw new InvalidOperationException("دریافت اطلاعات حساب کاوه نگار ناموفق بود.");
                }

                KavenegarAccountResponse result;

                // DataContractJsonSerializer maps the lowercase JSON names through the DataMember
                // attributes on the nested types.
                var serializer = new DataContractJsonSerializer(typeof(KavenegarAccountResponse));

                using (var stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(json)))
                {
                    result = serializer.ReadObject(stream) as KavenegarAccountResponse;
                }

                // A body without an entries object is rejected even when the HTTP status was a
                // success.
                if (result == null || result.Entries == null)
                {
                    throw new InvalidOperationException("پاسخ دریافتی کاوه نگار معتبر نیست.");
                }

                // A missing return block is accepted; a present one with any status other than 200
                // throws with the API's own message.
                if (result.ReturnInfo != null && result.ReturnInfo.Status != 200)
                {
                    throw new InvalidOperationException(result.ReturnInfo.Message);
                }

                return new KavenegarAccountInfo
                {
                    RemainCredit = result.Entries.RemainCredit,
                    AccountType = result.Entries.AccountType
                };
            }
        }

        /// <summary>
        /// Public result of GetAccountInfoAsync, kept apart from the internal JSON shapes.
        /// </summary>
        public class KavenegarAccountInfo
        {
            public decimal RemainCredit { get; set; }

            public DateTime? ExpireDate { get; set; }

            public string AccountType { get; set; }
        }

        /// <summary>
        /// Mirrors the response shape {"return": {status, message}, "entries": {remaincredit,
        /// expiredate, type}}.
        /// </summary>
        [DataContract]
        internal class KavenegarAccountResponse
        {
            [DataMember(Name = "return")]
            public KavenegarReturnInfo ReturnInfo { get; set; }

            [DataMember(Name = "entries")]
            public KavenegarAccountEntry Entries { get; set; }
        }

        [DataContract]
        internal class KavenegarReturnInfo
        {
            [DataMember(Name = "status")]
            public int Status { get; set; }

            [DataMember(Name = "message")]
            public string Message { get; set; }
        }

        [DataContract]
        internal class KavenegarAccountEntry
        {
            [DataMember(Name = "remaincredit")]
            public decimal RemainCredit { get; set; }

            [DataMember(Name = "expiredate")]
            public long ExpireDate { get; set; }

            [DataMember(Name = "type")]
            public string AccountType { get; set; }
        }
    }
}
