/*
 * Registry contract that maps a channel key and provider key pair to a provider, filled by
 * Register and read by Resolve.
 */
using Peltavex.Framework.Communication.Core.Contracts;

namespace Peltavex.Framework.Communication.Providers
{
    public interface ICommunicationProviderResolver
    {
        void Register(string channelKey, string providerKey, ICommunicationProvider provider);
        ICommunicationProvider Resolve(string channelKey, string providerKey);
    }
}
