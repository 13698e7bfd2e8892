/*
 * Sends one SMS over one of two HTTP paths chosen by options.ApiMode. The JSON path POSTs to
 * BaseUrl with the token in a header; the URL path does a GET to UrlApiBaseAddress with every
 * value in the query string. Send is the only public entry: it validates, blocks on the async send
 * and turns every exception into a failed CommunicationProviderResult, so callers never see a
 * throw. Each result carries a status code, a Persian message and the raw response. Mobile numbers
 * are normalized to the 98 prefix for JSON and back to a leading 0 for the URL path.
 */
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;
using System;
using System.IO;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;

namespace Peltavex.Framework.Communication.Providers.HiroSms
{
    public class HiroSmsProvider : ICommunicationProvider
    {
        /// <summary>
        /// The provider reads these options on every call and never changes them, so edits to the
        /// options object after construction affect later sends.
        /// </summary>
        private readonly HiroSmsProviderOptions options;

        public HiroSmsProvider(HiroSmsProviderOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }

            this.options = options;
        }

        public CommunicationProviderResult Send(CommunicationMessage message)
        {
            // Validation runs inside the try, so its InvalidOperationException texts come back as
            // the result Message instead of propagating.
            try
            {
                ValidateMessage(message);

                // Blocks until the send finishes. Every await below uses ConfigureAwait(false), so
                // the continuations do not need the caller's synchronization context while it
                // waits here.
                return SendAsync(message).GetAwaiter().GetResult();
            }
            catch (Exception exception)
            {
                // ProviderStatusCode is the literal Exception and RawResponse is the full
                // exception text with stack trace, which separates local failures from errors the
                // provider reports.
                return new CommunicationProviderResult
                {
                    IsSuccess = false,
                    Message = GetPersianExceptionMessage(exception),
                    ProviderStatusCode = "Exception",
                    RawResponse = exception.ToString()
                };
            }
        }

        private async Task<CommunicationProviderResult> SendAsync(CommunicationMessage message)
        {
            // URL mode returns before SendType is parsed, because that path appends SendType as
            // text.
            if (options.ApiMode == HiroSmsApiMode.Url)
            {
                return await SendByUrlAsync(message).ConfigureAwait(false);
            }

            int sendType;

            // Validation only rejects a blank SendType, so a non-numeric value such as "1a" is
            // first caught here.
            if (!int.TryParse(options.SendType, out sendType))
            {
                throw new InvalidOperationException("نوع ارسال هیرو پیامک معتبر نیست.");
            }

            var request = new HiroSmsSendRequest
            {
                From = GetSenderAddress(message),
                Recipients = new[]
                {
                    NormalizeMobile(message.Recipient.Mobile)
                },
                Message = message.Body,
                Type = sendType
            };

            var url = BuildSendUrl();
            var json = SerializeJson(request);

            // A new HttpClient is created per send, so the configured timeout applies to this
            // request alone. A timeout shows up as TaskCanceledException.
            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(options.TimeoutSeconds);

                // The JSON path sends the token in a header named token; the URL path puts the
                // same value in the query string instead.
                client.DefaultRequestHeaders.Add("token", options.Token);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    // PostAsync does not throw for a non-success HTTP status, so the body is read
                    // and judged by CreateResult either way.
                    var response = await client.PostAsync(url, content).ConfigureAwait(false);

                    var responseText = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                    // An empty body gives null here. A body that is not JSON matching the contract
                    // throws, and Send reports it with its generic fallback message.
                    var result = DeserializeJson<HiroSmsSendResponse>(responseText);

                    return CreateResult(response, result, responseText);
                }
            }
        }

        /// <summary>
        /// Checks run in order: unreadable body, outer status other than 200, missing inner result,
        /// then the inner status. Only inner status 0 is success. For example, outer 200 with inner
        /// 22 fails with status code "22" and the text for code 22.
        /// </summary>
        private CommunicationProviderResult CreateResult(HttpResponseMessage response, HiroSmsSendResponse result, string rawResponse)
        {
            if (result == null)
            {
                // With nothing usable in the body, the HTTP status number (for example 500)
                // becomes the status code.
                return new CommunicationProviderResult
                {
                    IsSuccess = false,
                    ProviderStatusCode = Convert.ToInt32(response.StatusCode).ToString(),
                    Message = "پاسخ سرویس هیرو پیامک معتبر نیست.",
                    RawResponse = rawResponse
                };
            }

            if (result.Status != 200)
            {
                return new CommunicationProviderResult
                {
                    IsSuccess = false,
                    ProviderStatusCode = result.Status.ToString(),
                    Message = string.IsNullOrWhiteSpace(result.Message)
                        ? "ارسال پیام به هیرو پیامک ناموفق بود."
                        : result.Message,
                    RawResponse = rawResponse
                };
            }

            if (result.Result == null)
            {
                return new CommunicationProviderResult
                {
                    IsSuccess = false,
                    ProviderStatusCode = "InvalidResult",
                    Message = "سرویس هیرو پیامک نتیجه معتبر برنگرداند.",
                    RawResponse = rawResponse
                };
            }

            var isSuccess = result.Result.Status == 0;

            return new CommunicationProviderResult
            {
                IsSuccess = isSuccess,
                ProviderStatusCode = result.Result.Status.ToString(),
                Message = isSuccess
                    ? "پیام با موفقیت به هیرو پیامک ارسال شد."
                    : GetSendStatusMessage(result.Result.Status),
                RawResponse = rawResponse
            };
        }

        private string BuildSendUrl()
        {
            // Trailing slashes are dropped, so a BaseUrl ending in / still yields a single slash
            // before sms/send.
            return options.BaseUrl.TrimEnd('/') + "/sms/send";
        }

        private string BuildUrlApiSendUrl(CommunicationMessage message)
        {
            // A trailing ? is removed because the query is appended with its own leading ?.
            var baseAddress = options.UrlApiBaseAddress.TrimEnd('?');

            var builder = new StringBuilder();

            builder.Append(baseAddress);
            builder.Append("?method=sendsms");
            // Sender, number, body and token are escaped with Uri.EscapeDataString, so spaces and
            // Persian text become UTF-8 percent-encoding. SendType is appended as configured.
            builder.Append("&from=").Append(Uri.EscapeDataString(GetSenderAddress(message)));
            builder.Append("&to=").Append(Uri.EscapeDataString(NormalizeMobileForUrl(message.Recipient.Mobile)));
            builder.Append("&text=").Append(Uri.EscapeDataString(message.Body));
            builder.Append("&type=").Append(options.SendType);
            builder.Append("&token=").Append(Uri.EscapeDataString(options.Token));

            return builder.ToString();
        }

        /// <summary>
        /// A non-blank sender on the message wins, after trimming. Otherwise the configured default
        /// is used; ValidateMessage rejects the send if that is blank too.
        /// </summary>
        private string GetSenderAddress(CommunicationMessage message)
        {
            if (!string.IsNullOrWhiteSpace(message.SenderAddress))
                return message.SenderAddress.Trim();

            return options.SenderAddress;
        }

        /// <summary>
        /// Blank input is returned unchanged. Otherwise spaces and dashes are stripped and the
        /// number is rewritten to the 98 prefix: 0098XXXXXXXXXX and +98XXXXXXXXXX lose their prefix
        /// for 98, and an 11-digit 0XXXXXXXXXX becomes 98XXXXXXXXXX. Any other form is returned
        /// cleaned but unchanged.
        /// </summary>
        private string NormalizeMobile(string mobile)
        {
            if (string.IsNullOrWhiteSpace(mobile))
                return mobile;

            var normalized = mobile.Trim()
                .Replace(" ", string.Empty)
                .Replace("-", string.Empty);

            if (normalized.StartsWith("0098"))
                return "98" + normalized.Substring(4);

            if (normalized.StartsWith("+98"))
                return "98" + normalized.Substring(3);

            if (normalized.StartsWith("0") && normalized.Length == 11)
                return "98" + normalized.Substring(1);

            return normalized;
        }

        /// <summary>
        /// The first failing check throws, so only one problem is reported per send. The address
        /// checked depends on ApiMode: UrlApiBaseAddress in Url mode, BaseUrl otherwise.
        /// </summary>
        private void ValidateMessage(CommunicationMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            if (string.IsNullOrWhiteSpace(options.Token))
            {
                throw new InvalidOperationException("توکن هیرو پیامک مشخص نشده است.");
            }

            if (string.IsNullOrWhiteSpace(options.ApiMode == HiroSmsApiMode.Url ? options.UrlApiBaseAddress : options.BaseUrl))
            {
                throw new InvalidOperationException("آدرس وب\u200Cسرویس هیرو پیامک مشخص نشده است.");
            }

            // A message built with its constructor always has a Recipient, so such messages fail
            // on the blank mobile rather than the null check.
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
                throw new InvalidOperationException("شماره فرستنده هیرو پیامک مشخص نشده است.");
            }

            if (string.IsNullOrWhiteSpace(options.SendType))
            {
                throw new InvalidOperationException("نوع ارسال هیرو پیامک مشخص نشده است.");
            }

            // HttpClient.Timeout rejects zero or negative spans, so such values are refused here
            // with a readable message.
            if (options.TimeoutSeconds <= 0)
            {
                throw new InvalidOperationException("زمان انتظار هیرو پیامک معتبر نیست.");
            }
        }

        /// <summary>
        /// Maps the inner status codes listed below to fixed Persian texts. Any other code gets a
        /// generic text ending in the code; for example 30 yields the generic text followed by 30.
        /// </summary>
        private string GetSendStatusMessage(int status)
        {
            switch (status)
            {
                case 21:
                    return "تعداد گیرندگان از حد مجاز بیشتر است.";

                case 22:
                    return "اعتبار پنل هیرو پیامک کافی نیست.";

                case 23:
                    return "شماره فرستنده انتخاب\u200Cشده معتبر نیست.";

                case 24:
                    return "متن پیام خالی است.";

                case 25:
                    return "هیچ گیرنده\u200Cای برای ارسال مشخص نشده است.";

                case 26:
                    return "زمان ارسال پیام معتبر نیست.";

                case 27:
                    return "اپراتور پیامک در هنگام ارسال پاسخ مناسبی نداد.";

                case 28:
                    return "اطلاعات ارسال\u200Cشده با تنظیمات سرویس مطابقت ندارد.";

                case 29:
                    return "الگوی انتخاب\u200Cشده فعال نیست.";

                case 1000:
                    return "در پایگاه داده سرویس هیرو پیامک خطایی رخ داده است.";

                case 2000:
                    return "سرور هیرو پیامک با خطا مواجه شده است.";

                default:
                    return "ارسال پیام توسط هیرو پیامک ناموفق بود. کد خطا: " + status.ToString();
            }
        }

        /// <summary>
        /// Only picks the message text. InvalidOperationException and ArgumentException pass their
        /// own message through; this includes the ArgumentNullException for a null message.
        /// TaskCanceledException, which an HttpClient timeout raises, and HttpRequestException,
        /// raised when the connection fails, get fixed texts. Anything else, such as a JSON
        /// SerializationException, gets a generic text.
        /// </summary>
        private string GetPersianExceptionMessage(Exception exception)
        {
            if (exception is InvalidOperationException || exception is ArgumentException)
            {
                return exception.Message;
            }

            if (exception is TaskCanceledException)
            {
                return "زمان انتظار برای پاسخ هیرو پیامک به پایان رسید.";
            }

            if (exception is HttpRequestException)
            {
                return "ارتباط با سرویس هیرو پیامک برقرار نشد. لطفاً اتصال اینترنت را بررسی نمایید.";
            }

            return "در هنگام ارتباط با هیرو پیامک خطایی رخ داد.";
        }

        /// <summary>
        /// DataContractJsonSerializer writes only [DataMember] properties under their declared
        /// names, so a send request has the keys from, recipients, message and type.
        /// </summary>
        private string SerializeJson<T>(T value)
        {
            var serializer = new DataContractJsonSerializer(typeof(T));

            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);

                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private T DeserializeJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                // Blank text returns default(T), which is null for the response class, so
                // CreateResult takes its invalid-response branch.
                return default(T);
            }

            var serializer = new DataContractJsonSerializer(typeof(T));

            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)serializer.ReadObject(stream);
            }
        }

        /// <summary>
        /// Success depends on the body alone. After trimming whitespace and surrounding double
        /// quotes, a positive integer is taken as the message id, so "4521" in quotes succeeds with
        /// id 4521. Zero, a negative number or any text fails, with the HTTP status number as
        /// status code and the cleaned text in the message.
        /// </summary>
        private async Task<CommunicationProviderResult> SendByUrlAsync(CommunicationMessage message)
        {
            var url = BuildUrlApiSendUrl(message);

            using (var client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(options.TimeoutSeconds);

                var response = await client.GetAsync(url).ConfigureAwait(false);
                var responseText = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                var cleanResponse = string.IsNullOrWhiteSpace(responseText)
                    ? string.Empty
                    : responseText.Trim().Trim('"');

                long messageId;

                if (long.TryParse(cleanResponse, out messageId) && messageId > 0)
                {
                    return new CommunicationProviderResult
                    {
                        IsSuccess = true,
                        ProviderStatusCode = "Success",
                        ProviderMessageId = messageId.ToString(),
                        Message = "پیام با موفقیت از طریق مسیر URL هیرو ارسال شد.",
                        RawResponse = responseText
                    };
                }

                return new CommunicationProviderResult
                {
                    IsSuccess = false,
                    ProviderStatusCode = Convert.ToInt32(response.StatusCode).ToString(),
                    Message = string.IsNullOrWhiteSpace(cleanResponse)
                        ? "سرویس URL هیرو پاسخ معتبری برنگرداند."
                        : "ارسال پیام توسط مسیر URL هیرو ناموفق بود. پاسخ سرویس: " + cleanResponse,
                    RawResponse = responseText
                };
            }
        }

        /// <summary>
        /// Turns the 98 form back into the local form for the URL path: a 12-character 98XXXXXXXXXX
        /// becomes 0XXXXXXXXXX, so +98XXXXXXXXXX also ends as 0XXXXXXXXXX. Other lengths keep
        /// whatever NormalizeMobile returned.
        /// </summary>
        private string NormalizeMobileForUrl(string mobile)
        {
            var normalized = NormalizeMobile(mobile);

            if (string.IsNullOrWhiteSpace(normalized))
                return normalized;

            if (normalized.StartsWith("98") && normalized.Length == 12)
                return "0" + normalized.Substring(2);

            return normalized;
        }
    }
}
