/*
 * Builds a fresh database and an SMS gateway stub for each test. The gateway listens on a loopback
 * port that is free at startup and holds an account of 100 credits for each of the two providers.
 * In the database, each provider gets a provider row, a default endpoint pointing at the gateway,
 * one key or token setting and a default sender. AddEvent then adds an event with one SMS template
 * and one active rule per provider key given, so a send can be routed from database rows to the
 * gateway. Dispose stops the gateway before deleting the database file.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Peltavex.Business.Communication;
using Peltavex.Stubs.SmsGateway;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Tests
{
    /// <summary>
    /// A fresh database with the Kavenegar and HiroSms providers set up as a caller would (endpoint on
    /// the SMS gateway stand-in, key or token, default sender), and the gateway itself with an account
    /// of 100 credits for each.
    /// </summary>
    public sealed class SmsTestEnvironment : IDisposable
    {
        public const string KavenegarKey = "kn-key";
        public const string HiroToken = "hiro-token";

        /// <summary>
        /// The gateway accounts always use the constants, while the stored endpoint path and key
        /// come from these parameters. A test can therefore point a provider at a path or key the
        /// gateway does not know.
        /// </summary>
        public SmsTestEnvironment(string hiroPath = "hiro/api/v1/rest", string kavenegarKey = KavenegarKey)
        {
            Gateway = new SmsGateway(FreePort());
            Gateway.AddKavenegarAccount(KavenegarKey, 100);
            Gateway.AddHiroAccount(HiroToken, "hiro-user", "hiro-pass", 100);
            AddProvider("Kavenegar", Gateway.BaseUrl + "kavenegar/v1", "ApiKey", kavenegarKey, "10004346");
            AddProvider("HiroSms", Gateway.BaseUrl + hiroPath, "Token", HiroToken, "3000");
        }

        /// <summary>
        /// The property initializer runs before the constructor body, so Cs is already usable when
        /// AddProvider runs.
        /// </summary>
        public TestDatabase Db { get; } = new TestDatabase();

        public SmsGateway Gateway { get; }

        public string Cs => Db.ConnectionString;

        /// <summary>
        /// An event with one template and an active rule for each provider key given.
        /// </summary>
        public void AddEvent(string eventKey, string body, params string[] providerKeys)
        {
            new CommunicationEventBLL().Save(new CommunicationEventInfo { EventKey = eventKey, EventTitle = eventKey, IsActive = true }, true, Cs);
            // The event id is read back by key, because the event's Save result is not used. The
            // template Save returns its id directly.
            int idEvent = new CommunicationEventBLL().GetEventIdByKey(eventKey, Cs);
            int idTemplate = new CommunicationTemplateBLL().Save(new CommunicationTemplateInfo
            {
                IdCommunicationEvent = idEvent,
                TemplateKey = eventKey + ".Sms",
                TemplateTitle = eventKey,
                BodyTemplate = body,
                ChannelKey = "SMS",
                IsActive = true
            }, true, Cs);

            // Each provider key gets its own rule on the same template, all at priority 1.
            foreach (string providerKey in providerKeys)
            {
                new CommunicationRuleBLL().Save(new CommunicationRuleInfo
                {
                    IdCommunicationEvent = idEvent,
                    IdCommunicationTemplate = idTemplate,
                    RuleTitle = providerKey,
                    ChannelKey = "SMS",
                    ProviderKey = providerKey,
                    Priority = 1,
                    IsActive = true
                }, true, Cs);
            }
        }

        public void Dispose()
        {
            Gateway.Dispose();
            Db.Dispose();
        }

        private void AddProvider(string providerKey, string url, string settingKey, string settingValue, string sender)
        {
            int id = new CommunicationProviderBLL().Save(new CommunicationProviderInfo { ProviderKey = providerKey, ChannelKey = "Sms", IsActive = true }, true, Cs);
            new CommunicationProviderEndpointBLL().Save(new CommunicationProviderEndpointInfo
            {
                IdCommunicationProvider = id,
                EndpointTitle = providerKey,
                BaseUrl = url,
                Priority = 1,
                IsDefault = true,
                IsActive = true
            }, true, Cs);
            // Each provider gets exactly one setting, named by settingKey, holding the key or
            // token.
            new CommunicationProviderSettingBLL().Save(new CommunicationProviderSettingInfo { IdCommunicationProvider = id, SettingKey = settingKey, SettingValue = settingValue }, true, Cs);
            new CommunicationSenderBLL().Save(new CommunicationSenderInfo { IdCommunicationProvider = id, ChannelKey = "Sms", SenderNumber = sender, IsDefault = true, IsActive = true }, true, Cs);
        }

        /// <summary>
        /// Binding to port 0 lets the operating system pick an unused loopback port. The listener
        /// is stopped again so that the gateway can bind the same number.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
