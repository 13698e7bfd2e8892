/*
 * Describes a sender number of a provider for one channel, with its usage type and default and
 * active flags. It is linked to the provider through IdCommunicationProvider. Unlike
 * CommunicationSenderListInfo, its id is an int.
 */
using System;

namespace Peltavex.ViewModels.Communication
{
    public class CommunicationSenderInfo
    {
        public int IdCommunicationSender { get; set; }

        public int IdCommunicationProvider { get; set; }

        public string ChannelKey { get; set; }

        public string SenderNumber { get; set; }

        public string SenderTitle { get; set; }

        public string UsageType { get; set; }

        public bool IsDefault { get; set; }

        public bool IsActive { get; set; }

        public string Description { get; set; }

        public DateTime CreatedAt { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public string UpdatedBy { get; set; }
    }
}
