/*
 * Holds one resolved send: the event, rule and template that produced it, the recipient, channel,
 * provider, sender number, subject and body, and when and how urgently it should go.
 */
using System;

namespace Peltavex.Framework.Communication.Core.Models
{
    public class CommunicationExecutionPlan
    {
        public Guid PlanId { get; set; }

        public Guid CorrelationId { get; set; }

        public string EventKey { get; set; }

        public int RuleId { get; set; }

        public int TemplateId { get; set; }

        public CommunicationRecipient Recipient { get; set; }

        public string ChannelKey { get; set; }

        public string ProviderKey { get; set; }

        public string SenderNumber { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }
        public DateTime ScheduledAt { get; set; }

        public short Priority { get; set; }

        /// <summary>
        /// Each new plan gets its own PlanId, is scheduled for the current local time, defaults to
        /// Critical priority and starts with an empty, non-null recipient.
        /// </summary>
        public CommunicationExecutionPlan()
        {
            PlanId = Guid.NewGuid();
            ScheduledAt = DateTime.Now;
            Priority = CommunicationPriorities.Critical;
            Recipient = new CommunicationRecipient();
        }
    }
}
