/*
 * Carries one published event through the pipeline: the event key, the referenced entity, when it
 * happened, free-form data and an optional body override, plus a correlation id and publish time.
 */
using System;
using System.Collections.Generic;

namespace Peltavex.Framework.Communication.Core.Models
{
    public class CommunicationContext
    {
        public Guid CorrelationId { get; set; }

        public string EventKey { get; set; }

        public string ReferenceTypeKey { get; set; }

        public string ReferenceId { get; set; }

        public DateTime OccurredAt { get; set; }

        public DateTime PublishedAt { get; set; }

        public Dictionary<string, object> Data { get; set; }

        public string BodyOverride { get; set; }

        public CommunicationContext()
        {
            // Each context gets a fresh correlation id and is stamped with local publish time at
            // construction.
            CorrelationId = Guid.NewGuid();
            PublishedAt = DateTime.Now;
            // Keys compare case-insensitively, so "OrderId" and "orderid" are the same entry and
            // adding both throws.
            Data = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
