/*
 * Contract that chooses the recipients for a communication context under one rule and returns them
 * as a list.
 */
using Peltavex.Framework.Communication.Core.Models;
using System.Collections.Generic;

namespace Peltavex.Framework.Communication.Core.Contracts
{
    public interface ICommunicationRecipientSource
    {
        List<CommunicationRecipient> GetRecipients(CommunicationContext context, CommunicationRuleDefinition rule);
    }
}
