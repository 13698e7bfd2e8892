/*
 * Looks up the event definition named by a context's EventKey and returns it only when it exists
 * and is active. A missing key, an unknown event and an inactive event each throw
 * InvalidOperationException with its own message, so callers never receive a null or disabled
 * definition.
 */
using System;
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;

namespace Peltavex.Framework.Communication.Processing
{
    public class EventResolver
    {
        private readonly ICommunicationEventSource eventSource;

        public EventResolver(ICommunicationEventSource eventSource)
        {
            this.eventSource = eventSource;
        }

        public CommunicationEventDefinition Resolve(CommunicationContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (string.IsNullOrWhiteSpace(context.EventKey))
            {
                throw new InvalidOperationException("کلید رویداد مشخص نشده است.");
            }

            // The key is passed exactly as it sits in the context; CommunicationEngine has already
            // trimmed it.
            var definition = eventSource.GetByKey(context.EventKey);

            if (definition == null)
            {
                throw new InvalidOperationException("رویداد مورد نظر یافت نشد.");
            }

            if (!definition.IsActive)
            {
                throw new InvalidOperationException("رویداد غیرفعال است.");
            }

            return definition;
        }
    }
}
