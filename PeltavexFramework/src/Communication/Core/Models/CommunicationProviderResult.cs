/*
 * Reports the outcome of one provider call: a success flag, the provider's message id and status
 * code, a readable message and the raw response. ProcessedAt is stamped at construction.
 */
using System;

namespace Peltavex.Framework.Communication.Core.Models
{
    public class CommunicationProviderResult
    {
        public bool IsSuccess { get; set; }

        public string ProviderMessageId { get; set; }

        public string ProviderStatusCode { get; set; }

        public string Message { get; set; }

        public DateTime ProcessedAt { get; set; }

        public string RawResponse { get; set; }

        public CommunicationProviderResult()
        {
            ProcessedAt = DateTime.Now;
        }
    }
}
