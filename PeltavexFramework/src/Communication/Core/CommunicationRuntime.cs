/*
 * Bundles the six collaborators of the communication pipeline into one object: the event, rule,
 * recipient and template sources, the queue and the provider resolver. It also builds a
 * CommunicationWorker from the queue and the resolver. Construction is all-or-nothing: every
 * argument is checked for null first, so a runtime never holds a missing collaborator.
 */
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Processing;
using Peltavex.Framework.Communication.Providers;
using System;

namespace Peltavex.Framework.Communication.Core
{
    public class CommunicationRuntime
    {
        /// <summary>
        /// These properties are assigned only in the constructor. The private setters stop callers
        /// from swapping a collaborator after the worker has been built around it.
        /// </summary>
        public ICommunicationEventSource EventSource { get; private set; }
        public ICommunicationRuleSource RuleSource { get; private set; }
        public ICommunicationRecipientSource RecipientSource { get; private set; }
        public ICommunicationTemplateSource TemplateSource { get; private set; }
        public ICommunicationQueue Queue { get; private set; }
        public ICommunicationProviderResolver ProviderResolver { get; private set; }
        public CommunicationWorker Worker { get; private set; }

        public CommunicationRuntime(
            ICommunicationEventSource eventSource,
            ICommunicationRuleSource ruleSource,
            ICommunicationRecipientSource recipientSource,
            ICommunicationTemplateSource templateSource,
            ICommunicationQueue queue,
            ICommunicationProviderResolver providerResolver)
        {
            // All null checks run before any assignment, so a null argument throws
            // ArgumentNullException naming that parameter and no partly built runtime remains.
            if (eventSource == null)
                throw new ArgumentNullException("eventSource");

            if (ruleSource == null)
                throw new ArgumentNullException("ruleSource");

            if (recipientSource == null)
                throw new ArgumentNullException("recipientSource");

            if (templateSource == null)
                throw new ArgumentNullException("templateSource");

            if (queue == null)
                throw new ArgumentNullException("queue");

            if (providerResolver == null)
                throw new ArgumentNullException("providerResolver");

            EventSource = eventSource;
            RuleSource = ruleSource;
            RecipientSource = recipientSource;
            TemplateSource = templateSource;
            Queue = queue;
            ProviderResolver = providerResolver;

            // This comes last because it reads the Queue and ProviderResolver properties, which
            // are set just above. The worker gets the same instances the runtime exposes.
            Worker = new CommunicationWorker(Queue, ProviderResolver);
        }
    }
}
