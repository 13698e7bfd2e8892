/*
 * Describes one base URL that a provider can be reached at, tied to the provider through
 * IdCommunicationProvider. Several endpoints can share a provider. Priority, IsDefault and
 * IsActive are plain values here; nothing in this type ranks them or picks one.
 */
using Peltavex.ViewModels.Communication;
using System;

namespace Peltavex.ViewModels.Communication
{
    public class CommunicationProviderEndpointInfo
    {
        public int IdCommunicationProviderEndpoint { get; set; }

        public int IdCommunicationProvider { get; set; }

        public string EndpointTitle { get; set; }

        public string BaseUrl { get; set; }

        public short Priority { get; set; }

        public bool IsDefault { get; set; }

        public bool IsActive { get; set; }

        public string Description { get; set; }

        public DateTime CreatedAt { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public string UpdatedBy { get; set; }
    }
}
