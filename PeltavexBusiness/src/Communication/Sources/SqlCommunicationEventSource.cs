/*
 * Adapts the communication event business logic to ICommunicationEventSource. The connection
 * string is fixed at construction. GetByKey looks up an event by key and copies it into the
 * framework's event definition.
 */
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.ViewModels.Communication;
using System;

namespace Peltavex.Business.Communication.Sources
{
    public class SqlCommunicationEventSource : ICommunicationEventSource
    {
        private readonly string connectionString;
        private readonly CommunicationEventBLL eventBLL;

        public SqlCommunicationEventSource(string connectionString)
        {
            // Null, empty and whitespace-only connection strings are rejected, so lookups never
            // run with a blank one.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException("رشته اتصال به دیتابیس مشخص نشده است.", "connectionString");
            }

            this.connectionString = connectionString;
            this.eventBLL = new CommunicationEventBLL();
        }

        public CommunicationEventDefinition GetByKey(string eventKey)
        {
            CommunicationEventInfo communicationEvent = eventBLL.GetCommunicationEventByKey(eventKey, connectionString);

            // An unknown key returns null instead of throwing, and the caller decides how to
            // handle it.
            if (communicationEvent == null)
            {
                return null;
            }

            // Only these five fields are copied into the definition.
            return new CommunicationEventDefinition
            {
                IdCommunicationEvent = communicationEvent.IdCommunicationEvent,
                EventKey = communicationEvent.EventKey,
                EventTitle = communicationEvent.EventTitle,
                Description = communicationEvent.Description,
                IsActive = communicationEvent.IsActive
            };
        }
    }
}
