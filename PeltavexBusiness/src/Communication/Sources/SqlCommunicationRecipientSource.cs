/*
 * Builds at most one recipient from values in the context's Data rather than from a query. The
 * rule argument is not read.
 */
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;
using System;
using System.Collections.Generic;

namespace Peltavex.Business.Communication.Sources
{
    public class SqlCommunicationRecipientSource : ICommunicationRecipientSource
    {
        public List<CommunicationRecipient> GetRecipients(CommunicationContext context, CommunicationRuleDefinition rule)
        {
            List<CommunicationRecipient> items = new List<CommunicationRecipient>();

            // A null context yields an empty list, never null.
            if (context == null)
            {
                return items;
            }

            CommunicationRecipient recipient = new CommunicationRecipient();

            // Each field is set only when its key exists. Convert.ToString turns a null value into
            // an empty string.
            if (context.Data.ContainsKey("RecipientId"))
            {
                recipient.RecipientId = Convert.ToString(context.Data["RecipientId"]);
            }

            if (context.Data.ContainsKey("DisplayName"))
            {
                recipient.DisplayName = Convert.ToString(context.Data["DisplayName"]);
            }

            if (context.Data.ContainsKey("Mobile"))
            {
                recipient.Mobile = Convert.ToString(context.Data["Mobile"]);
            }

            if (context.Data.ContainsKey("Email"))
            {
                recipient.Email = Convert.ToString(context.Data["Email"]);
            }

            // The recipient is kept only if Mobile or Email is non-blank. A context holding only
            // DisplayName returns an empty list.
            if (!string.IsNullOrWhiteSpace(recipient.Mobile) || !string.IsNullOrWhiteSpace(recipient.Email))
            {
                items.Add(recipient);
            }

            return items;
        }
    }
}
