/*
 * Drains pending queue items: ProcessPending asks the queue for a batch and handles each item in
 * turn by resolving a provider from its channel and provider keys, building a
 * CommunicationMessage, waiting on the rate limiter and sending. The outcome is written back
 * through the queue's MarkAsSent or MarkAsFailed. Exceptions raised while an item is handled are
 * caught and recorded as that item's failure, so one bad item does not stop the rest of the batch.
 * Failure text is taken from the provider's result where it has any.
 */
using System;
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.Framework.Communication.Providers;

namespace Peltavex.Framework.Communication.Processing
{
    public class CommunicationWorker
    {
        private readonly ICommunicationQueue queue;
        private readonly ICommunicationProviderResolver providerResolver;
        private readonly CommunicationRateLimiter rateLimiter;

        /// <summary>
        /// Uses a new CommunicationRateLimiter when none is supplied.
        /// </summary>
        public CommunicationWorker(ICommunicationQueue queue, ICommunicationProviderResolver providerResolver)
            : this(queue, providerResolver, new CommunicationRateLimiter())
        {
        }

        public CommunicationWorker(ICommunicationQueue queue, ICommunicationProviderResolver providerResolver, CommunicationRateLimiter rateLimiter)
        {
            if (queue == null)
            {
                throw new ArgumentNullException(nameof(queue));
            }

            if (providerResolver == null)
            {
                throw new ArgumentNullException(nameof(providerResolver));
            }

            if (rateLimiter == null)
            {
                throw new ArgumentNullException(nameof(rateLimiter));
            }

            this.queue = queue;
            this.providerResolver = providerResolver;
            this.rateLimiter = rateLimiter;
        }

        public void ProcessPending(int count)
        {
            // Forwards with messagesPerMinute set to 0; what that value means is left to
            // CommunicationRateLimiter.Wait.
            ProcessPending(count, 0);
        }

        public void ProcessPending(int count, int messagesPerMinute)
        {
            var pendingItems = queue.GetPending(count);

            // Items run one after another in the order GetPending returns them; a slow send delays
            // every item behind it.
            foreach (var item in pendingItems)
            {
                ProcessItem(item, messagesPerMinute);
            }
        }

        private void ProcessItem(CommunicationQueueItem item, int messagesPerMinute)
        {
            try
            {
                // With CommunicationProviderResolver, blank channel or provider keys throw here
                // and end in the catch block below as a failure.
                var provider = providerResolver.Resolve(item.ChannelKey, item.ProviderKey);

                if (provider == null)
                {
                    queue.MarkAsFailed(
                        item.IdCommunicationQueue,
                        "Provider مناسب برای ارسال پیام پیدا نشد.");

                    return;
                }

                var message = CreateMessage(item);

                // Waiting happens only after a provider is found and the message is built, so
                // items that fail earlier never call Wait.
                rateLimiter.Wait(messagesPerMinute);

                var result = provider.Send(message);

                // A null result counts as a failure, just as IsSuccess false does.
                if (result != null && result.IsSuccess)
                {
                    queue.MarkAsSent(item.IdCommunicationQueue);
                    return;
                }

                var errorMessage = GetErrorMessage(result);

                queue.MarkAsFailed(item.IdCommunicationQueue, errorMessage);
            }
            catch (Exception ex)
            {
                // The exception's message becomes the stored failure reason.
                queue.MarkAsFailed(item.IdCommunicationQueue, ex.Message);
            }
        }

        private CommunicationMessage CreateMessage(CommunicationQueueItem item)
        {
            var message = new CommunicationMessage
            {
                Subject = item.Subject,
                Body = item.Body,
                ChannelKey = item.ChannelKey,
                ProviderKey = item.ProviderKey,
                SenderAddress = item.SenderNumber
            };

            message.Recipient.DisplayName = item.RecipientName;

            // Only channel "Email", in any letter case, fills Recipient.Email; every other channel
            // puts the address in Recipient.Mobile, the field the SMS providers read.
            if (string.Equals(item.ChannelKey, "Email", StringComparison.OrdinalIgnoreCase))
            {
                message.Recipient.Email = item.RecipientAddress;
            }
            else
            {
                message.Recipient.Mobile = item.RecipientAddress;
            }

            return message;
        }

        /// <summary>
        /// Picks the most specific text available: the provider's Message first, then
        /// ProviderStatusCode, then a generic failure text; a result with a blank Message and
        /// status "500" yields "500".
        /// </summary>
        private string GetErrorMessage(CommunicationProviderResult result)
        {
            if (result == null)
            {
                return "Provider نتیجه‌ای برنگرداند.";
            }

            if (!string.IsNullOrWhiteSpace(result.Message))
            {
                return result.Message;
            }

            if (!string.IsNullOrWhiteSpace(result.ProviderStatusCode))
            {
                return result.ProviderStatusCode;
            }

            return "ارسال پیام توسط Provider ناموفق بود.";
        }
    }
}
