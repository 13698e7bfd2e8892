/*
 * Keeps a registry of providers keyed by channel and provider key, so a queue item's two keys
 * select the provider that sends it. Both keys are trimmed and joined with a vertical bar, and the
 * dictionary compares case-insensitively, so " Sms " with "main" and "SMS" with "Main" reach the
 * same entry. Registration and lookup both reject blank keys.
 */
using System;
using System.Collections.Generic;
using Peltavex.Framework.Communication.Core.Contracts;

namespace Peltavex.Framework.Communication.Providers
{
    public class CommunicationProviderResolver : ICommunicationProviderResolver
    {
        private readonly Dictionary<string, ICommunicationProvider> providers;

        public CommunicationProviderResolver()
        {
            providers =
                new Dictionary<string, ICommunicationProvider>(
                    StringComparer.OrdinalIgnoreCase);
        }

        public void Register(
            string channelKey,
            string providerKey,
            ICommunicationProvider provider)
        {
            if (string.IsNullOrWhiteSpace(channelKey))
            {
                throw new ArgumentException(
                    "ChannelKey is required.",
                    nameof(channelKey));
            }

            if (string.IsNullOrWhiteSpace(providerKey))
            {
                throw new ArgumentException(
                    "ProviderKey is required.",
                    nameof(providerKey));
            }

            if (provider == null)
            {
                throw new ArgumentNullException(nameof(provider));
            }

            var key = CreateKey(channelKey, providerKey);

            // Registering the same pair again replaces the earlier provider instead of throwing.
            providers[key] = provider;
        }

        public ICommunicationProvider Resolve(string channelKey, string providerKey)
        {
            // Blank keys throw instead of returning null, so a caller sees a missing key apart
            // from an unknown one.
            if (string.IsNullOrWhiteSpace(channelKey))
            {
                throw new ArgumentException(
                    "ChannelKey is required.",
                    nameof(channelKey));
            }

            if (string.IsNullOrWhiteSpace(providerKey))
            {
                throw new ArgumentException(
                    "ProviderKey is required.",
                    nameof(providerKey));
            }

            var key = CreateKey(channelKey, providerKey);

            if (providers.TryGetValue(key, out var provider))
            {
                return provider;
            }

            // An unregistered pair yields null; CommunicationWorker records that as a failed item.
            return null;
        }

        private string CreateKey(string channelKey, string providerKey)
        {
            return string.Format("{0}|{1}", channelKey.Trim(), providerKey.Trim());
        }
    }
}
