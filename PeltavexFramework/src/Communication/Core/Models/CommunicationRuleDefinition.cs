/*
 * Configures one rule for an event, linked through IdCommunicationEvent: the channel, template and
 * provider to use, a priority, an active flag and descriptive text.
 */
namespace Peltavex.Framework.Communication.Core.Models
{
    public class CommunicationRuleDefinition
    {
        public int IdCommunicationRule { get; set; }

        public int IdCommunicationEvent { get; set; }

        public string RuleTitle { get; set; }

        public string ChannelKey { get; set; }

        public int IdCommunicationTemplate { get; set; }

        public string ProviderKey { get; set; }

        public short Priority { get; set; }

        public bool IsActive { get; set; }

        public string Description { get; set; }
    }
}
