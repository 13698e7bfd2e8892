/*
 * Contract that looks at one queue item and returns a decision about retrying it.
 */
using Peltavex.Framework.Communication.Core.Models;

namespace Peltavex.Framework.Communication.Core.Contracts
{
    public interface ICommunicationRetryPolicy
    {
        CommunicationRetryDecision Decide(CommunicationQueueItem item);
    }
}
