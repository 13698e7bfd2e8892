/*
 * Describes a rule in terms of keys rather than ids: EventKey and TemplateKey must be looked up
 * before a CommunicationRuleInfo can be built.
 */
namespace Peltavex.ViewModels.Communication
{
    public class CommunicationRuleSeedInfo
    {
        public string EventKey { get; set; }

        public string RuleTitle { get; set; }

        public string ChannelKey { get; set; }

        public string TemplateKey { get; set; }

        public string ProviderKey { get; set; }

        public short Priority { get; set; }

        public bool IsActive { get; set; }

        public string Description { get; set; }
    }
}
