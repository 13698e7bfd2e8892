/*
 * Contract that returns the list of rules tied to an event, looked up by the event's integer id.
 */
using Peltavex.Framework.Communication.Core.Models;
using System.Collections.Generic;

namespace Peltavex.Framework.Communication.Core.Contracts
{
    public interface ICommunicationRuleSource
    {
        List<CommunicationRuleDefinition> GetRules(int idCommunicationEvent);
    }
}
