/*
 * Flattened, storable form of one queued message. It copies the correlation, rule, template, event
 * and reference ids, plus channel, provider, sender, recipient address and name, subject and body.
 * It adds status, retry count and timestamps for tracking delivery.
 */
using System;

namespace Peltavex.Framework.Communication.Core.Models
{
    public class CommunicationQueueItem
    {
        public CommunicationQueueItem()
        {
            // New queue items default to Informational priority, while a new
            // CommunicationExecutionPlan defaults to Critical.
            Priority = CommunicationPriorities.Informational;
        }
        public long IdCommunicationQueue { get; set; }

        public Guid CorrelationId { get; set; }

        public int RuleId { get; set; }

        public int TemplateId { get; set; }

        public string EventKey { get; set; }

        public string ReferenceTypeKey { get; set; }

        public string ReferenceId { get; set; }

        public string ChannelKey { get; set; }

        public string ProviderKey { get; set; }

        public string SenderNumber { get; set; }

        public string RecipientAddress { get; set; }

        public string RecipientName { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public int Priority { get; set; }

        public byte Status { get; set; }

        public int RetryCount { get; set; }

        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// ScheduledAt, SentAt and ProcessingAt are nullable, so an unset time is null rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? ScheduledAt { get; set; }

        public DateTime? SentAt { get; set; }

        public string LastError { get; set; }
        public DateTime? ProcessingAt { get; set; }
    }
}
