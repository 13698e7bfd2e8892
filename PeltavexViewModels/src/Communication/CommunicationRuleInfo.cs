/*
 * Describes a rule that links an event to a template, a channel and a provider key, with a
 * priority and an active flag. Recipients for the rule are held separately in
 * CommunicationRuleRecipientInfo rows that point back through IdCommunicationRule.
 */
using System;

namespace Peltavex.ViewModels.Communication
{
    public class CommunicationRuleInfo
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

        public DateTime CreateDate { get; set; }

        public string CreateUser { get; set; }

        public DateTime? EditDate { get; set; }

        public string EditUser { get; set; }
    }
}
