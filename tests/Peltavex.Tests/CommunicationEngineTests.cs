/*
 * Drives the messaging engine from end to end. Publish turns an event and its data into queue
 * rows, one per active rule. ProcessPending sends those rows through the test gateway, whose
 * Outbox records each send. Every test first calls env.AddEvent to set up the event, template and
 * rules for the listed providers. It must publish before processing, since only processed rows
 * reach the gateway. Later tests check failure reasons for each item, the attempt log and the
 * remaining credit the account services report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Peltavex.Business.Communication;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.Framework.Communication.Engine;
using Peltavex.Framework.Communication.Providers.HiroSms;
using Peltavex.Stubs.SmsGateway;
using Peltavex.ViewModels.Communication;
using Xunit;

namespace Peltavex.Tests
{
    // Jobs 1 to 5: publish, process through the SMS gateway stand-in, log, credit.
    public class CommunicationEngineTests
    {
        private const string EventKey = "Laundry.Order.Ready";

        /// <summary>
        /// Publishes the ready event for an invoice, filling the data keys the templates use.
        /// ReferenceId is also used as InvoiceNumber, so changing it changes the rendered text.
        /// </summary>
        private static CommunicationPublishResult Publish(string cs, string referenceId = "1205", string mobile = "09121234567")
        {
            var request = new CommunicationPublishRequest { EventKey = EventKey, ReferenceTypeKey = "LaundryFactor", ReferenceId = referenceId };
            request.Data["Mobile"] = mobile;
            request.Data["DisplayName"] = "مریم احمدی";
            request.Data["PersonName"] = "مریم";
            request.Data["InvoiceNumber"] = referenceId;
            return CommunicationEngine.Publish(CommunicationRuntimeFactory.Create(cs), request);
        }

        /// <summary>
        /// Reads up to 50 of the most recent queue rows, more than any test here creates.
        /// </summary>
        private static List<CommunicationQueueInfo> Queue(string cs)
        {
            return new CommunicationQueueBLL().GetRecentItems(50, cs);
        }

        [Fact]
        public void PublishQueuesOneRenderedMessagePerActiveRule()
        {
            using (var env = new SmsTestEnvironment())
            {
                // AddEvent creates one rule per listed provider. Rule 1 is then saved with true,
                // which adds an inactive third rule for provider Other that Publish must skip.
                env.AddEvent(EventKey, "{PersonName} عزیز، سفارش {InvoiceNumber} آماده است.", "Kavenegar", "HiroSms");
                CommunicationRuleInfo inactive = new CommunicationRuleBLL().GetCommunicationRule(1, env.Cs);
                inactive.ProviderKey = "Other";
                inactive.IsActive = false;
                new CommunicationRuleBLL().Save(inactive, true, env.Cs);

                CommunicationPublishResult result = Publish(env.Cs);

                Assert.True(result.IsSuccess);
                // The two active rules give two queue rows; the inactive rule adds none.
                Assert.Equal(2, result.QueuedMessageCount);
                List<CommunicationQueueInfo> items = Queue(env.Cs);
                Assert.Equal(new[] { "HiroSms", "Kavenegar" }, items.Select(x => x.ProviderKey).OrderBy(x => x));
                Assert.All(items, x =>
                {
                    // Each row carries the body with its placeholders filled from Data, the
                    // recipient from Mobile and DisplayName, the reference, the shared correlation
                    // id and status 0 before any send.
                    Assert.Equal("مریم عزیز، سفارش 1205 آماده است.", x.Body);
                    Assert.Equal("09121234567", x.RecipientAddress);
                    Assert.Equal("مریم احمدی", x.RecipientName);
                    Assert.Equal("LaundryFactor", x.ReferenceTypeKey);
                    Assert.Equal("1205", x.ReferenceId);
                    Assert.Equal(result.CorrelationId, x.CorrelationId);
                    Assert.Equal(0, x.Status);
                });

                var unknown = new CommunicationPublishRequest { EventKey = "Unknown.Event", ReferenceTypeKey = "X", ReferenceId = "1" };
                // An unknown event key throws. A blank ReferenceId instead returns a failed result
                // carrying a message.
                Assert.Throws<InvalidOperationException>(() => CommunicationEngine.Publish(CommunicationRuntimeFactory.Create(env.Cs), unknown));
                CommunicationPublishResult blank = Publish(env.Cs, referenceId: " ");
                Assert.False(blank.IsSuccess);
                Assert.Equal("Communication ReferenceId is required.", blank.Message);
            }
        }

        [Fact]
        public void ProcessPendingSendsThroughTheGatewayAtTheGivenRate()
        {
            using (var env = new SmsTestEnvironment())
            {
                env.AddEvent(EventKey, "{PersonName} عزیز، سفارش {InvoiceNumber} آماده است.", "Kavenegar", "HiroSms");
                Publish(env.Cs);

                new CommunicationProcessorBLL().ProcessPending(10, env.Cs);

                var outbox = env.Gateway.Outbox.OrderBy(x => x.Provider).ToList();
                Assert.Equal(2, outbox.Count);
                // Each provider sends from its own sender. The HiroSms send turns 09121234567 into
                // 989121234567, while Kavenegar receives the number unchanged.
                Assert.Equal(("HiroSms", "3000", "989121234567"), (outbox[0].Provider, outbox[0].Sender, outbox[0].Receptor));
                Assert.Equal(("Kavenegar", "10004346", "09121234567"), (outbox[1].Provider, outbox[1].Sender, outbox[1].Receptor));
                Assert.All(outbox, x => Assert.Equal("مریم عزیز، سفارش 1205 آماده است.", x.Text));
                Assert.All(Queue(env.Cs), x =>
                {
                    // Status 1 with SentAt set marks a sent item.
                    Assert.Equal(1, x.Status);
                    Assert.NotNull(x.SentAt);
                });

                // 120 a minute is one send every 500 ms.
                Publish(env.Cs, "1206");
                // The extra argument is a rate per minute: 120 gives 60000 / 120 = 500 ms between
                // sends, and the range of 250 to 5000 ms allows for timing jitter.
                new CommunicationProcessorBLL().ProcessPending(10, 120, env.Cs);
                var paced = env.Gateway.Outbox.Skip(2).Select(x => x.ReceivedAt).ToList();
                Assert.Equal(2, paced.Count);
                Assert.InRange((paced[1] - paced[0]).TotalMilliseconds, 250, 5000);
            }
        }

        [Fact]
        public void EachFailureLeavesOnlyItsItemFailedWithTheReason()
        {
            // Kavenegar gets a wrong key and the Unknown provider has no configuration, so only
            // HiroSms of the three rules is expected to send.
            using (var env = new SmsTestEnvironment("hiro/wbs/url/send.php", kavenegarKey: "wrong-key"))
            {
                env.AddEvent(EventKey, "سفارش {InvoiceNumber} آماده است.", "Kavenegar", "HiroSms", "Unknown");
                Publish(env.Cs);

                new CommunicationProcessorBLL().ProcessPending(10, env.Cs);

                SentMessage sent = Assert.Single(env.Gateway.Outbox);
                // With this environment, the HiroSms receptor keeps its leading 0, unlike the 98
                // form sent in the default setup.
                Assert.Equal(("HiroSms", "09121234567", "سفارش 1205 آماده است."), (sent.Provider, sent.Receptor, sent.Text));
                List<CommunicationQueueInfo> items = Queue(env.Cs);
                Assert.Equal(1, items.Single(x => x.ProviderKey == "HiroSms").Status);
                Assert.Equal("ارسال پیام به کاوه‌نگار ناموفق بود.", items.Single(x => x.ProviderKey == "Kavenegar").LastError);
                Assert.Equal("Provider مناسب برای ارسال پیام پیدا نشد.", items.Single(x => x.ProviderKey == "Unknown").LastError);
                // FailedCount counts only the Kavenegar and Unknown rows; the HiroSms row stays
                // sent.
                Assert.Equal(2, new CommunicationQueueBLL().GetQueueSummary(env.Cs).FailedCount);

                // URL mode needs only its own address, not the REST one.
                var urlOnly = new HiroSmsProvider(new HiroSmsProviderOptions
                {
                    ApiMode = HiroSmsApiMode.Url,
                    UrlApiBaseAddress = env.Gateway.BaseUrl + "hiro/wbs/url/send.php",
                    Token = SmsTestEnvironment.HiroToken,
                    SenderAddress = "3000"
                });
                var message = new CommunicationMessage { Body = "متن" };
                message.Recipient.Mobile = "09121234567";
                Assert.True(urlOnly.Send(message).IsSuccess);

                // After the gateway is disposed, HiroSms cannot connect. DeleteAllUnsent clears
                // the earlier unsent rows first, so processing handles only the publish for 1206.
                env.Gateway.Dispose();
                new CommunicationQueueBLL().DeleteAllUnsent(env.Cs);
                Publish(env.Cs, "1206");
                new CommunicationProcessorBLL().ProcessPending(10, env.Cs);

                CommunicationQueueInfo hiro = Queue(env.Cs).Single(x => x.ProviderKey == "HiroSms" && x.ReferenceId == "1206");
                // Status 2 marks the failed item, with the connection message as its last error.
                Assert.Equal(2, hiro.Status);
                Assert.Equal("ارتباط با سرویس هیرو پیامک برقرار نشد. لطفاً اتصال اینترنت را بررسی نمایید.", hiro.LastError);
            }
        }

        [Fact]
        public void LoggedAttemptIsListedWithItsQueueItem()
        {
            using (var env = new SmsTestEnvironment())
            {
                env.AddEvent(EventKey, "سفارش {InvoiceNumber} آماده است.", "Kavenegar");
                Publish(env.Cs);
                CommunicationQueueInfo item = Queue(env.Cs).Single();

                var log = new CommunicationLogBLL();
                log.Save(new CommunicationLogInfo
                {
                    IdCommunicationQueue = item.IdCommunicationQueue,
                    AttemptNo = 1,
                    ProviderKey = "Kavenegar",
                    StartedAt = DateTime.Now,
                    FinishedAt = DateTime.Now,
                    IsSuccess = true,
                    ProviderMessageId = "1001",
                    ResultMessage = "ok"
                }, true, env.Cs);

                // The log listing also returns RecipientMobile and RecipientName, which match the
                // queued item the entry points to. IdCommunicationLog is read as a long.
                DataRow row = (DataRow)Assert.Single(log.GetCommunicationLogs(env.Cs).Rows);
                Assert.Equal("09121234567", row["RecipientMobile"]);
                Assert.Equal("مریم احمدی", row["RecipientName"]);
                Assert.Equal("1001", log.GetCommunicationLog((long)row["IdCommunicationLog"], env.Cs).ProviderMessageId);
            }
        }

        [Fact]
        public async Task CreditDropsByWhatWasSent()
        {
            using (var env = new SmsTestEnvironment())
            {
                // The body is 100 copies of one Persian letter, with no placeholders.
                env.AddEvent(EventKey, new string('پ', 100), "Kavenegar", "HiroSms");
                // Saves panel credentials and an address on the test gateway before the credit
                // checks below.
                new SmsBaseBLL().SaveSmsBase(new SmsBaseInfo
                {
                    UserName = "hiro-user",
                    Password = "hiro-pass",
                    AddressPanel = env.Gateway.BaseUrl + "webservice/send.php"
                }, env.Cs);
                Publish(env.Cs);
                new CommunicationProcessorBLL().ProcessPending(10, env.Cs);

                // 100 Persian letters take two parts.
                Assert.Equal(98m, await new KavenegarAccountService().GetRemainCreditAsync(env.Cs));
                // Both providers sent the same message once, and both accounts must report 98
                // remaining.
                Assert.Equal(98m, await new HiroAccountService().GetRemainCreditAsync(env.Cs));
            }
        }
    }
}
