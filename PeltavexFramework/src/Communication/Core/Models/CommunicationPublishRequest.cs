/*
 * Input for publishing an event: the event key, the referenced entity's type and id, when it
 * occurred, extra data and an optional body override.
 */
using System;
using System.Collections.Generic;

namespace Peltavex.Framework.Communication.Core.Models
{
    public class CommunicationPublishRequest
    {
        public string EventKey { get; set; }

        public string ReferenceTypeKey { get; set; }

        public string ReferenceId { get; set; }

        public DateTime OccurredAt { get; set; }

        public Dictionary<string, object> Data { get; set; }

        public string BodyOverride { get; set; }

        public CommunicationPublishRequest()
        {
            // OccurredAt defaults to local time at construction, so callers only set it for events
            // that happened earlier.
            OccurredAt = DateTime.Now;
            // Keys are case-insensitive, so lookups succeed whatever casing the caller used.
            Data = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        }
    }
}
