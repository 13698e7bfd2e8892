/*
 * Records one send attempt for a queued message, linked to it through IdCommunicationQueue and
 * numbered by AttemptNo. It holds the provider's message id, status code, result text and raw
 * response. FinishedAt is nullable, so an unfinished attempt can be stored.
 */
using System;

namespace Peltavex.ViewModels.Communication
{
    public class CommunicationLogInfo
    {
        public long IdCommunicationLog { get; set; }

        public long IdCommunicationQueue { get; set; }

        public short AttemptNo { get; set; }

        public string ProviderKey { get; set; }

        public DateTime StartedAt { get; set; }

        public DateTime? FinishedAt { get; set; }

        public bool IsSuccess { get; set; }

        public string ProviderMessageId { get; set; }

        public string ProviderStatusCode { get; set; }

        public string ResultMessage { get; set; }

        public string RawResponse { get; set; }

        public DateTime CreateDate { get; set; }
    }
}
