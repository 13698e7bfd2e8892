/*
 * Adapts provider resolution to the database. Registrations go into an in-memory
 * CommunicationProviderResolver, while lookups go through a CommunicationProviderFactory built on
 * that same resolver plus the stored connection string, so Register and Resolve share state
 * through runtimeResolver.
 */
using System;
using Peltavex.Framework.Communication.Core.Contracts;
using Peltavex.Framework.Communication.Providers;

namespace Peltavex.Business.Communication
{
    public class DatabaseCommunicationProviderResolver : Peltavex.Framework.Communication.Providers.ICommunicationProviderResolver
    {
        private readonly Peltavex.Framework.Communication.Providers.ICommunicationProviderResolver runtimeResolver;
        private readonly CommunicationProviderFactory providerFactory;

        private readonly string connectionString;

        public DatabaseCommunicationProviderResolver(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException("رشته اتصال مشخص نشده است.", "connectionString");
            }

            this.connectionString = connectionString;

            this.runtimeResolver =
                new CommunicationProviderResolver();

            // The factory receives the same resolver instance that Register fills, so providers
            // registered later are held by the object the factory was given.
            this.providerFactory =
                new CommunicationProviderFactory(
                    runtimeResolver);
        }

        public void Register(
            string channelKey,
            string providerKey,
            ICommunicationProvider provider)
        {
            runtimeResolver.Register(
                channelKey,
                providerKey,
                provider);
        }

        /// <summary>
        /// The interface's two-argument call gains the connection string here, which the factory
        /// takes as its third argument.
        /// </summary>
        public ICommunicationProvider Resolve(
            string channelKey,
            string providerKey)
        {
            return providerFactory.Resolve(
                channelKey,
                providerKey,
                connectionString);
        }
    }
}
