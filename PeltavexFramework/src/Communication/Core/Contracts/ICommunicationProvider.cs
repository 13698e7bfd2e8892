/*
 * Contract for a sending channel that takes one message and returns a result object describing the
 * outcome.
 */
using Peltavex.Framework.Communication.Core.Models;

namespace Peltavex.Framework.Communication.Core.Contracts
{
    public interface ICommunicationProvider
    {
        CommunicationProviderResult Send(CommunicationMessage message);
    }
}
