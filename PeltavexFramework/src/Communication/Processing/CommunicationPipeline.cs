/*
 * Execute relies on a fixed order, since each resolver or builder takes the result of the step
 * before it. All of them are created fresh on every call from the runtime's sources. The runtime
 * is the only state kept between calls, and its queue receives the items. The list returned is the
 * same plan list that was queued.
 */
using System;
using System.Collections.Generic;
using Peltavex.Framework.Communication.Core;
using Peltavex.Framework.Communication.Core.Models;

namespace Peltavex.Framework.Communication.Processing
{
    /// <summary>
    /// Runs a published event through the runtime: resolves the event and its rules, builds one plan
    /// per rule and recipient, and puts one queue item per plan into the runtime's queue.
    /// </summary>
    public class CommunicationPipeline
    {
        private readonly CommunicationRuntime runtime;

        public CommunicationPipeline(CommunicationRuntime runtime)
        {
            // Checked here so that a missing runtime fails at construction rather than at the
            // first Execute.
            if (runtime == null)
            {
                throw new ArgumentNullException(nameof(runtime));
            }

            this.runtime = runtime;
        }

        public List<CommunicationExecutionPlan> Execute(CommunicationContext context)
        {
            var eventDefinition = new EventResolver(runtime.EventSource).Resolve(context);

            var rules = new RuleResolver(runtime.RuleSource).Resolve(eventDefinition);

            var plans = new ExecutionPlanBuilder(runtime.RecipientSource, runtime.TemplateSource)
                .Build(context, rules);

            // Items are enqueued one at a time with no rollback, so if CreateQueueItem or Enqueue
            // throws partway, earlier plans stay queued.
            foreach (var plan in plans)
            {
                runtime.Queue.Enqueue(CreateQueueItem(context, plan));
            }

            return plans;
        }

        /// <summary>
        /// Any channel other than Email, compared ignoring case, takes the mobile number: "email"
        /// gives Recipient.Email, while "Sms" gives Recipient.Mobile.
        /// </summary>
        private static CommunicationQueueItem CreateQueueItem(
            CommunicationContext context,
            CommunicationExecutionPlan plan)
        {
            // The same rule as the worker's: only the "Email" channel addresses the e-mail field.
            var address = string.Equals(plan.ChannelKey, "Email", StringComparison.OrdinalIgnoreCase)
                ? plan.Recipient.Email
                : plan.Recipient.Mobile;

            // ReferenceTypeKey and ReferenceId come from the context, and every other field comes
            // from the plan or its recipient.
            return new CommunicationQueueItem
            {
                CorrelationId = plan.CorrelationId,
                RuleId = plan.RuleId,
                TemplateId = plan.TemplateId,
                EventKey = plan.EventKey,
                ReferenceTypeKey = context.ReferenceTypeKey,
                ReferenceId = context.ReferenceId,
                ChannelKey = plan.ChannelKey,
                ProviderKey = plan.ProviderKey,
                SenderNumber = plan.SenderNumber,
                RecipientAddress = address,
                RecipientName = plan.Recipient.DisplayName,
                Subject = plan.Subject,
                Body = plan.Body,
                Priority = plan.Priority,
                ScheduledAt = plan.ScheduledAt
            };
        }
    }
}
