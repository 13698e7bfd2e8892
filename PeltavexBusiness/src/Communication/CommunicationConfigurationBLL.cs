/*
 * Gathers what is needed to talk to one provider on one channel: the active provider, its default
 * sender, a chosen endpoint and its settings as a dictionary. Resolve returns null when no active
 * provider matches, so callers must check before use. The sender and endpoint inside a returned
 * configuration may still be null.
 */
using System.Collections.Generic;
using System.Linq;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication
{
    public class CommunicationConfigurationBLL
    {
        /// <summary>
        /// The four helpers are created once per instance; each call receives its connection string
        /// from the caller.
        /// </summary>
        private readonly CommunicationProviderBLL providerBLL;
        private readonly CommunicationSenderBLL senderBLL;
        private readonly CommunicationProviderSettingBLL settingBLL;
        private readonly CommunicationProviderEndpointBLL endpointBLL;

        public CommunicationConfigurationBLL()
        {
            providerBLL = new CommunicationProviderBLL();
            senderBLL = new CommunicationSenderBLL();
            settingBLL = new CommunicationProviderSettingBLL();
            endpointBLL = new CommunicationProviderEndpointBLL();
        }

        public CommunicationResolvedConfiguration Resolve(string channelKey, string providerKey, string connectionString)
        {
            CommunicationProviderInfo provider = providerBLL.GetActiveProvider(channelKey, providerKey, connectionString);
            if (provider == null)
                return null;

            CommunicationSenderInfo sender = senderBLL.GetDefaultSender(provider.IdCommunicationProvider, channelKey, connectionString);
            List<CommunicationProviderEndpointInfo> endpoints = endpointBLL.GetByProvider(provider.IdCommunicationProvider, connectionString);
            // An active default endpoint wins; otherwise the first active endpoint in list order
            // is taken. With inactive default, active A, active B, the result is A; with none
            // active it stays null.
            CommunicationProviderEndpointInfo endpoint = endpoints.FirstOrDefault(item => item.IsActive && item.IsDefault);

            if (endpoint == null)
                endpoint = endpoints.FirstOrDefault(item => item.IsActive);

            return new CommunicationResolvedConfiguration
            {
                Provider = provider,
                Sender = sender,
                Endpoint = endpoint,
                Settings = settingBLL.GetSettingsDictionary(provider.IdCommunicationProvider, connectionString)
            };
        }
    }
}
