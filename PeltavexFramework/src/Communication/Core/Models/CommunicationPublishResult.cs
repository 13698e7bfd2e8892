/*
 * Outcome of a publish call: success, the correlation id assigned, a message and how many queue
 * items were created. The defaults, Guid.Empty and zero, mean nothing was queued.
 */
using System;

namespace Peltavex.Framework.Communication.Core.Models
{
    public class CommunicationPublishResult
    {
        public bool IsSuccess { get; set; }

        public Guid CorrelationId { get; set; }

        public string Message { get; set; }

        public int QueuedMessageCount { get; set; }

        public CommunicationPublishResult()
        {
            CorrelationId = Guid.Empty;
            QueuedMessageCount = 0;
        }
    }
}
