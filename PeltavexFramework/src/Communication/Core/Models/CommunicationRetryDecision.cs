/*
 * Says whether a failed send should be retried, when (null if not set) and why.
 */
using System;

namespace Peltavex.Framework.Communication.Core.Models
{
    public class CommunicationRetryDecision
    {
        public bool ShouldRetry { get; set; }

        public DateTime? ScheduledAt { get; set; }

        public string Reason { get; set; }
    }
}
