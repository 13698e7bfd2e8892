/*
 * Expands an event's rules into execution plans, one per rule and recipient. For each rule it
 * picks the content (the context's BodyOverride, or the rule's template formatted with context
 * data), asks the recipient source for recipients, applies provider and sender overrides from
 * context data, and emits a plan per recipient that shares the rule's subject, body and routing.
 * Rules with a missing or inactive template, or a null recipient list, yield no plans; null rules
 * and null recipients are skipped. Plans come out in rule order, then recipient order.
 */
using System;
using System.Collections.Generic;
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.Framework.Communication.Formatting;

namespace Peltavex.Framework.Communication.Processing
{
    public class ExecutionPlanBuilder
    {
        private readonly ICommunicationRecipientSource recipientSource;
        private readonly ICommunicationTemplateSource templateSource;
        private readonly TemplateFormatter templateFormatter;

        /// <summary>
        /// Without a template source no rule is skipped for its template, and unless BodyOverride
        /// is set the plans get a null subject and body.
        /// </summary>
        public ExecutionPlanBuilder(ICommunicationRecipientSource recipientSource)
            : this(recipientSource, null, new TemplateFormatter())
        {
        }

        public ExecutionPlanBuilder(
            ICommunicationRecipientSource recipientSource,
            ICommunicationTemplateSource templateSource)
            : this(recipientSource, templateSource, new TemplateFormatter())
        {
        }

        public ExecutionPlanBuilder(
            ICommunicationRecipientSource recipientSource,
            ICommunicationTemplateSource templateSource,
            TemplateFormatter templateFormatter)
        {
            // Only the template source may be null; the recipient source and formatter are
            // required.
            if (recipientSource == null)
            {
                throw new ArgumentNullException(nameof(recipientSource));
            }

            if (templateFormatter == null)
            {
                throw new ArgumentNullException(nameof(templateFormatter));
            }

            this.recipientSource = recipientSource;
            this.templateSource = templateSource;
            this.templateFormatter = templateFormatter;
        }

        public List<CommunicationExecutionPlan> Build(CommunicationContext context, List<CommunicationRuleDefinition> rules)
        {
            if (context == null)
            {
                throw new ArgumentNullException(nameof(context));
            }

            var result = new List<CommunicationExecutionPlan>();

            if (rules == null)
            {
                return result;
            }

            foreach (var rule in rules)
            {
                if (rule == null)
                {
                    continue;
                }

                // An override applies to every rule of the context, so templates are neither
                // looked up nor checked when it is set.
                var hasBodyOverride = !string.IsNullOrWhiteSpace(context.BodyOverride);

                CommunicationTemplateDefinition template = null;

                if (!hasBodyOverride)
                {
                    template = GetTemplate(rule.IdCommunicationTemplate);

                    // With a template source, a missing template (including a template id of zero
                    // or less) drops the rule; an inactive template drops it in every case.
                    // Recipients are not fetched for dropped rules.
                    if ((templateSource != null && template == null) ||
                        (template != null && !template.IsActive))
                    {
                        continue;
                    }
                }

                var recipients = recipientSource.GetRecipients(context, rule);

                if (recipients == null)
                {
                    continue;
                }

                string subject = null;
                string body = null;

                // An override leaves subject null and uses the override text unformatted, so
                // "{key}" placeholders in it are not filled.
                if (hasBodyOverride)
                {
                    body = context.BodyOverride;
                }
                else
                {
                    // When no template was found, the null-conditional passes null and Format
                    // returns null for both.
                    subject = templateFormatter.Format(template?.TemplateTitle, context.Data);
                    body = templateFormatter.Format(template?.TemplateText, context.Data);
                }

                // The rule's provider key is the default; a non-blank ProviderKey entry in context
                // data, trimmed, replaces it for every recipient of this rule, so " Sms1 " becomes
                // "Sms1".
                var providerKey = rule.ProviderKey;
                var senderNumber = string.Empty;

                if (context.Data != null)
                {
                    if (context.Data.TryGetValue("ProviderKey", out var providerKeyValue))
                    {
                        var contextProviderKey = providerKeyValue == null
                            ? string.Empty
                            : providerKeyValue.ToString().Trim();

                        if (!string.IsNullOrWhiteSpace(contextProviderKey))
                        {
                            providerKey = contextProviderKey;
                        }
                    }

                    // Any SenderNumber entry replaces the empty default, trimmed; a null value
                    // leaves it empty, which lets the provider fall back to its configured sender.
                    if (context.Data.TryGetValue("SenderNumber", out var senderNumberValue))
                    {
                        senderNumber = senderNumberValue == null
                            ? string.Empty
                            : senderNumberValue.ToString().Trim();
                    }
                }

                foreach (var recipient in recipients)
                {
                    if (recipient == null)
                    {
                        continue;
                    }

                    // The same subject and body strings go into every plan of the rule; only
                    // Recipient differs between them.
                    var plan = new CommunicationExecutionPlan
                    {
                        CorrelationId = context.CorrelationId,
                        EventKey = context.EventKey,
                        RuleId = rule.IdCommunicationRule,
                        TemplateId = rule.IdCommunicationTemplate,
                        Subject = subject,
                        Body = body,
                        Recipient = recipient,
                        ChannelKey = rule.ChannelKey,
                        ProviderKey = providerKey,
                        SenderNumber = senderNumber,
                        Priority = rule.Priority
                    };

                    result.Add(plan);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null without calling the source when there is no source or the id is zero or
        /// less; otherwise returns whatever GetById gives.
        /// </summary>
        private CommunicationTemplateDefinition GetTemplate(int idCommunicationTemplate)
        {
            if (templateSource == null)
            {
                return null;
            }

            if (idCommunicationTemplate <= 0)
            {
                return null;
            }

            return templateSource.GetById(idCommunicationTemplate);
        }
    }
}
