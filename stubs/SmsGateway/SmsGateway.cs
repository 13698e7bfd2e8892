// Stands in for the Kavenegar and HiroSms HTTP services, which cannot be reached from here: a small HTTP
// server on 127.0.0.1 that answers the requests the project's provider classes send. It knows the accounts
// its starter gives it, keeps an outbox of the messages it accepted, lowers each account's credit by the
// SMS parts it sent, and answers a bad key or a missing receptor in the error form the callers parse.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

namespace Peltavex.Stubs.SmsGateway
{
    public sealed class SmsGateway : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<Account> accounts = new List<Account>();
        private readonly List<SentMessage> outbox = new List<SentMessage>();
        private long lastMessageId = 1000;

        /// <summary>
        /// Listens on http://127.0.0.1:{port}/; every path is served, so a provider's base URL can be
        /// any path under it.
        /// </summary>
        public SmsGateway(int port)
        {
            BaseUrl = "http://127.0.0.1:" + port.ToString(CultureInfo.InvariantCulture) + "/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();

            // A thread of its own, so requests are answered (and timed) as they arrive, whatever the
            // thread pool is doing.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string BaseUrl { get; }

        /// <summary>
        /// The messages accepted so far, oldest first.
        /// </summary>
        public IReadOnlyList<SentMessage> Outbox
        {
            get
            {
                lock (outbox)
                {
                    return outbox.ToList();
                }
            }
        }

        public void AddKavenegarAccount(string apiKey, decimal credit)
        {
            accounts.Add(new Account { Provider = "Kavenegar", Key = apiKey, Credit = credit });
        }

        /// <summary>
        /// The token serves the REST and URL modes; the user name and password serve GetCredit.
        /// </summary>
        public void AddHiroAccount(string token, string userName, string password, decimal credit)
        {
            accounts.Add(new Account { Provider = "HiroSms", Key = token, UserName = userName, Password = password, Credit = credit });
        }

        public decimal CreditOf(string keyOrToken)
        {
            return accounts.Single(a => a.Key == keyOrToken).Credit;
        }

        public void Dispose()
        {
            if (listener.IsListening)
            {
                listener.Stop();
            }

            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;

                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                Respond(context);
            }
        }

        private void Respond(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            Reply reply;

            lock (outbox)
            {
                if (request.HttpMethod == "GET" && path.EndsWith("/sms/send.json", StringComparison.Ordinal))
                {
                    reply = KavenegarSend(Segment(path, 3), request.QueryString);
                }
                else if (request.HttpMethod == "GET" && path.EndsWith("/account/info.json", StringComparison.Ordinal))
                {
                    reply = KavenegarInfo(Segment(path, 3));
                }
                else if (request.HttpMethod == "POST" && path.EndsWith("/sms/send", StringComparison.Ordinal))
                {
                    reply = HiroRestSend(request.Headers["token"], ReadBody(request));
                }
                else if (request.HttpMethod == "GET" && path.EndsWith("send.php", StringComparison.Ordinal))
                {
                    reply = HiroUrlSend(request.QueryString);
                }
                else if (request.HttpMethod == "POST" && path.EndsWith("send.php", StringComparison.Ordinal))
                {
                    reply = HiroGetCredit(ReadBody(request));
                }
                else
                {
                    reply = new Reply(404, "text/plain", "not found");
                }
            }

            byte[] bytes = Encoding.UTF8.GetBytes(reply.Body);
            context.Response.StatusCode = reply.Status;
            context.Response.ContentType = reply.ContentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        // ---- Kavenegar: GET {base}/{apikey}/sms/send.json and GET {base}/{apikey}/account/info.json ----

        private Reply KavenegarSend(string apiKey, System.Collections.Specialized.NameValueCollection query)
        {
            Account account = Find("Kavenegar", apiKey);

            if (account == null)
            {
                return KavenegarError(403, "کد شناسائی API-Key معتبر نمی‌باشد");
            }

            string receptor = query["receptor"];
            string message = query["message"];

            if (string.IsNullOrWhiteSpace(receptor))
            {
                return KavenegarError(411, "گیرنده پیام معتبر نمی‌باشد");
            }

            if (string.IsNullOrEmpty(message))
            {
                return KavenegarError(414, "متن پیام خالی است");
            }

            SentMessage sent = Accept(account, query["sender"], receptor, message);

            if (sent == null)
            {
                return KavenegarError(418, "اعتبار حساب شما کافی نیست");
            }

            var entry = new Dictionary<string, object>
            {
                ["messageid"] = sent.MessageId,
                ["message"] = sent.Text,
                ["status"] = 1,
                ["statustext"] = "در صف ارسال",
                ["sender"] = sent.Sender,
                ["receptor"] = sent.Receptor,
                ["date"] = new DateTimeOffset(sent.ReceivedAt).ToUnixTimeSeconds(),
                ["cost"] = sent.Cost
            };

            return Json(200, new Dictionary<string, object>
            {
                ["return"] = new { status = 200, message = "تایید شد" },
                ["entries"] = new[] { entry }
            });
        }

        private Reply KavenegarInfo(string apiKey)
        {
            Account account = Find("Kavenegar", apiKey);

            if (account == null)
            {
                return KavenegarError(403, "کد شناسائی API-Key معتبر نمی‌باشد");
            }

            // This stub always reports expiredate 0 and type Master, whereas Kavenegar reports the
            // account's own expiry time and type.
            return Json(200, new Dictionary<string, object>
            {
                ["return"] = new { status = 200, message = "تایید شد" },
                ["entries"] = new { remaincredit = account.Credit, expiredate = 0, type = "Master" }
            });
        }

        private static Reply KavenegarError(int status, string message)
        {
            return Json(status, new Dictionary<string, object>
            {
                ["return"] = new { status, message },
                ["entries"] = null
            });
        }

        // ---- HiroSms: POST {base}/sms/send (header token, JSON), GET …send.php?method=sendsms, SOAP GetCredit ----

        private Reply HiroRestSend(string token, string body)
        {
            Account account = Find("HiroSms", token);

            if (account == null)
            {
                return Json(401, new { status = 401, message = "توکن نامعتبر است" });
            }

            JsonElement request = JsonDocument.Parse(body).RootElement;
            string from = request.TryGetProperty("from", out JsonElement f) ? f.GetString() : null;
            string message = request.TryGetProperty("message", out JsonElement m) ? m.GetString() : null;
            List<string> recipients = request.TryGetProperty("recipients", out JsonElement r) && r.ValueKind == JsonValueKind.Array
                ? r.EnumerateArray().Select(x => x.GetString()).Where(x => !string.IsNullOrWhiteSpace(x)).ToList()
                : new List<string>();

            int status = recipients.Count == 0 ? 25 : string.IsNullOrEmpty(message) ? 24 : 0;
            long id = 0;

            foreach (string recipient in status == 0 ? recipients : new List<string>())
            {
                SentMessage sent = Accept(account, from, recipient, message);

                if (sent == null)
                {
                    status = 22;
                    break;
                }

                id = sent.MessageId;
            }

            return Json(200, new { status = 200, message = "درخواست انجام شد", result = new { status, id } });
        }

        private Reply HiroUrlSend(System.Collections.Specialized.NameValueCollection query)
        {
            Account account = Find("HiroSms", query["token"]);

            if (!string.Equals(query["method"], "sendsms", StringComparison.OrdinalIgnoreCase))
            {
                return new Reply(200, "text/plain", "-2");
            }

            if (account == null)
            {
                return new Reply(200, "text/plain", "-1");
            }

            if (string.IsNullOrWhiteSpace(query["to"]))
            {
                return new Reply(200, "text/plain", "-25");
            }

            SentMessage sent = Accept(account, query["from"], query["to"], query["text"] ?? string.Empty);

            return new Reply(200, "text/plain", sent == null ? "-22" : sent.MessageId.ToString(CultureInfo.InvariantCulture));
        }

        private Reply HiroGetCredit(string body)
        {
            string userName = Regex.Match(body, "<Username[^>]*>(.*?)</Username>").Groups[1].Value;
            string password = Regex.Match(body, "<Password[^>]*>(.*?)</Password>").Groups[1].Value;
            Account account = accounts.FirstOrDefault(a =>
                a.Provider == "HiroSms" &&
                SecurityElement.Escape(a.UserName ?? string.Empty) == userName &&
                SecurityElement.Escape(a.Password ?? string.Empty) == password);

            string content = account == null
                ? "<SOAP-ENV:Fault><faultcode>SOAP-ENV:Client</faultcode><faultstring>نام کاربری یا رمز عبور نادرست است</faultstring></SOAP-ENV:Fault>"
                : "<ns1:GetCreditResponse xmlns:ns1=\"Send_API\"><return xsi:type=\"xsd:string\">" +
                  account.Credit.ToString(CultureInfo.InvariantCulture) + "</return></ns1:GetCreditResponse>";

            return new Reply(account == null ? 500 : 200, "text/xml",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" " +
                "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
                "<SOAP-ENV:Body>" + content + "</SOAP-ENV:Body></SOAP-ENV:Envelope>");
        }

        // ---- shared ----

        /// <summary>
        /// Puts the message into the outbox and charges its SMS parts (70 Persian or 160 Latin characters
        /// for one part, 67 or 153 a part beyond), or returns null when the credit does not cover them.
        /// </summary>
        private SentMessage Accept(Account account, string sender, string receptor, string text)
        {
            bool unicode = text.Any(c => c > 127);
            int single = unicode ? 70 : 160;
            int multi = unicode ? 67 : 153;
            int parts = text.Length <= single ? 1 : (text.Length + multi - 1) / multi;

            if (account.Credit < parts)
            {
                return null;
            }

            // Here credit counts SMS parts, one unit per part, and the cost returned is that part
            // count. Kavenegar instead keeps remaincredit and cost as amounts of money in rials.
            account.Credit -= parts;

            SentMessage sent = new SentMessage
            {
                Provider = account.Provider,
                Account = account.Key,
                MessageId = ++lastMessageId,
                Sender = sender,
                Receptor = receptor,
                Text = text,
                Cost = parts,
                ReceivedAt = DateTime.Now
            };

            outbox.Add(sent);
            return sent;
        }

        private Account Find(string provider, string key)
        {
            return accounts.FirstOrDefault(a => a.Provider == provider && !string.IsNullOrEmpty(key) && a.Key == key);
        }

        /// <summary>
        /// The path segment counted from the end: 3 gives the API key in …/{apikey}/sms/send.json.
        /// </summary>
        private static string Segment(string path, int fromEnd)
        {
            string[] parts = path.Split('/');
            return parts.Length >= fromEnd ? Uri.UnescapeDataString(parts[parts.Length - fromEnd]) : null;
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static Reply Json(int status, object value)
        {
            return new Reply(status, "application/json", JsonSerializer.Serialize(value));
        }

        private sealed class Reply
        {
            internal Reply(int status, string contentType, string body)
            {
                Status = status;
                ContentType = contentType;
                Body = body;
            }

            internal int Status { get; }

            internal string ContentType { get; }

            internal string Body { get; }
        }

        private sealed class Account
        {
            internal string Provider;
            internal string Key;
            internal string UserName;
            internal string Password;
            internal decimal Credit;
        }
    }

    /// <summary>
    /// A message the gateway accepted.
    /// </summary>
    public sealed class SentMessage
    {
        public string Provider { get; set; }

        public string Account { get; set; }

        public long MessageId { get; set; }

        public string Sender { get; set; }

        public string Receptor { get; set; }

        public string Text { get; set; }

        public int Cost { get; set; }

        public DateTime ReceivedAt { get; set; }
    }
}
