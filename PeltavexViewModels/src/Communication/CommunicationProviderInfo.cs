/*
 * Describes one message provider: its key and title, the channel it serves, a type name, a
 * configuration string and a per-minute message rate. Senders, endpoints and settings point back
 * to it through IdCommunicationProvider, and rules and queue rows name it through ProviderKey.
 */
using System;

namespace Peltavex.ViewModels.Communication
{
    public class CommunicationProviderInfo
    {
        public int IdCommunicationProvider { get; set; }

        public string ProviderKey { get; set; }

        public string ProviderTitle { get; set; }

        public string ChannelKey { get; set; }

        public string ProviderTypeName { get; set; }

        public string ConfigurationData { get; set; }

        public int MessagesPerMinute { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }

        public DateTime CreateDate { get; set; }

        public string CreateUser { get; set; }

        public DateTime? EditDate { get; set; }

        public string EditUser { get; set; }
    }
}
