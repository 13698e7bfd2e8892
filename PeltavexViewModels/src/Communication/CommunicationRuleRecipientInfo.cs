/*
 * Adds one recipient key to a rule through IdCommunicationRule. It has its own active flag, so a
 * recipient can be switched off without changing the rule.
 */
using System;

namespace Peltavex.ViewModels.Communication
{
    public class CommunicationRuleRecipientInfo
    {
        public int IdCommunicationRuleRecipient { get; set; }

        public int IdCommunicationRule { get; set; }

        public string RecipientKey { get; set; }

        public bool IsActive { get; set; }

        public string Description { get; set; }

        public DateTime CreateDate { get; set; }

        public string CreateUser { get; set; }

        public DateTime? EditDate { get; set; }

        public string EditUser { get; set; }
    }
}
