/*
 * Holds one key and value setting of a provider, linked by IdCommunicationProvider. IsSecret marks
 * the value as sensitive, while SettingValue itself is kept as a plain string.
 */
using Peltavex.ViewModels.Communication;
using System;

namespace Peltavex.ViewModels.Communication
{
    public class CommunicationProviderSettingInfo
    {
        public long IdCommunicationProviderSetting { get; set; }

        public int IdCommunicationProvider { get; set; }

        public string SettingKey { get; set; }

        public string SettingValue { get; set; }

        public bool IsSecret { get; set; }

        public string Description { get; set; }

        public DateTime CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }
    }
}
