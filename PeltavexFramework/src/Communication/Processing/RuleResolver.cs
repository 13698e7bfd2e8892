/*
 * Fetches the rules attached to an event through its IdCommunicationEvent, replacing a null answer
 * from the rule source with an empty list so callers can loop without a null check.
 */
using System;
using System.Collections.Generic;
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;

namespace Peltavex.Framework.Communication.Processing
{
    public class RuleResolver
    {
        private readonly ICommunicationRuleSource ruleSource;

        public RuleResolver(ICommunicationRuleSource ruleSource)
        {
            if (ruleSource == null)
            {
                throw new ArgumentNullException(nameof(ruleSource));
            }

            this.ruleSource = ruleSource;
        }

        public List<CommunicationRuleDefinition> Resolve(CommunicationEventDefinition eventDefinition)
        {
            // A null definition throws rather than yielding an empty list.
            if (eventDefinition == null)
            {
                throw new ArgumentNullException(nameof(eventDefinition));
            }

            var result = ruleSource.GetRules(eventDefinition.IdCommunicationEvent);

            if (result == null)
            {
                return new List<CommunicationRuleDefinition>();
            }

            return result;
        }
    }
}
