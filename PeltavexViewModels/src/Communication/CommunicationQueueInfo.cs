/*
 * Represents one queued outgoing message: the rule and template it came from, the event and
 * referenced record, the channel, provider and sender, the recipient, the subject and body text,
 * and its delivery state. Status is a byte whose meanings are not defined in this type.
 * ReferenceId is a string here but a long in CommunicationContext, so values must be converted
 * between them. ScheduledAt, ProcessingAt and SentAt are null when not set.
 */
using System;

namespace Peltavex.ViewModels.Communication
{
    public class CommunicationQueueInfo
    {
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

        public DateTime? ScheduledAt { get; set; }

        public DateTime? SentAt { get; set; }

        public string LastError { get; set; }

        public DateTime? ProcessingAt { get; set; }
    }
}
