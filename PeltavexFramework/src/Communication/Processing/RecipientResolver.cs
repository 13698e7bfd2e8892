/*
 * Wraps a recipient source so callers always get a list: both the context and the rule are
 * required, and a null answer from the source is replaced with a new empty list. A non-null list
 * from the source is returned as the same instance, so changes to it are seen by whoever else
 * holds it.
 */
using System;
using System.Collections.Generic;
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;

namespace Peltavex.Framework.Communication.Processing
{
    public class RecipientResolver
    {
        private readonly ICommunicationRecipientSource recipientSource;

        public RecipientResolver(ICommunicationRecipientSource recipientSource)
        {
            if (recipientSource == null)
            {
                throw new ArgumentNullException(nameof(recipientSource));
            }

            this.recipientSource = recipientSource;
        }

        public List<CommunicationRecipient> Resolve(
            CommunicationContext context,
            CommunicationRuleDefinition rule)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            if (rule == null)
            {
                throw new ArgumentNullException(nameof(rule));
            }

            var result = recipientSource.GetRecipients(context, rule);

            if (result == null)
            {
                return new List<CommunicationRecipient>();
            }

            return result;
        }
    }
}
