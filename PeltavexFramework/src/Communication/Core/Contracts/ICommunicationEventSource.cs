/*
 * Contract for looking up one communication event definition by its string key.
 */
using Peltavex.Framework.Communication.Core.Models;

namespace Peltavex.Framework.Communication.Core.Contracts
{
    public interface ICommunicationEventSource
    {
        CommunicationEventDefinition GetByKey(string eventKey);
    }
}
