/*
 * Builds a CommunicationRuntime after rejecting a null, empty or whitespace connection string. The
 * runtime gets SQL-backed sources for events, rules, recipients and templates, a SQL queue and a
 * database provider resolver, all bound to that one connection string.
 */
using System;
using Peltavex.Business.Communication.Sources;
using Peltavex.Framework.Communication.Core;
using Peltavex.Framework.Communication.Core.Contracts;

namespace Peltavex.Business.Communication
{
    public static class CommunicationRuntimeFactory
    {
        public static CommunicationRuntime Create(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException(
                    "رشته اتصال به دیتابیس مشخص نشده است.",
                    "connectionString");
            }

            // Typed as the concrete class rather than an interface, unlike the other sources.
            SqlCommunicationEventSource eventSource =
                new SqlCommunicationEventSource(connectionString);

            ICommunicationRuleSource ruleSource =
                new SqlCommunicationRuleSource(connectionString);

            // This source takes no connection string, unlike the others.
            ICommunicationRecipientSource recipientSource =
                new SqlCommunicationRecipientSource();

            ICommunicationTemplateSource templateSource =
                new SqlCommunicationTemplateSource(connectionString);

            ICommunicationQueue queue =
                new SqlCommunicationQueue(connectionString);

            var providerResolver = new DatabaseCommunicationProviderResolver(connectionString);
            // A new runtime and new sources are built on each call; nothing is cached between
            // calls.
            return new CommunicationRuntime(
                eventSource,
                ruleSource,
                recipientSource,
                templateSource,
                queue,
                providerResolver);
        }
    }
}
