/*
 * Bundles the provider, sender, endpoint and settings that apply to one send. The constructor
 * creates only the Settings dictionary, so Provider, Sender and Endpoint stay null until they are
 * assigned.
 */
using System.Collections.Generic;

namespace Peltavex.ViewModels.Communication
{
    public class CommunicationResolvedConfiguration
    {
        public CommunicationProviderInfo Provider { get; set; }
        public CommunicationSenderInfo Sender { get; set; }
        public CommunicationProviderEndpointInfo Endpoint { get; set; }
        public Dictionary<string, string> Settings { get; set; }

        public CommunicationResolvedConfiguration()
        {
            Settings = new Dictionary<string, string>();
        }
    }
}
