/*
 * Tests the data layer behind messaging configuration: providers, their settings, endpoints and
 * senders, events with templates, rules, and the combined configuration lookup. Each test opens a
 * fresh TestDatabase and passes its connection string to every BLL call. The assertions rely on
 * ids starting at 1 within that database. SaveProvider and SaveEventAndTemplate create the rows
 * other steps depend on. The last test checks that CommunicationConfigurationBLL gathers a
 * provider, its default sender, its default endpoint and its settings in one call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Peltavex.Business.Communication;
using Peltavex.ViewModels.Communication;
using Xunit;

namespace Peltavex.Tests
{
    // Jobs 6 to 13: the communication data.
    public class CommunicationDataTests
    {
        /// <summary>
        /// Saves an active provider on the Sms channel with the given key and returns its id. The
        /// tests pass true when inserting and false when updating a row that was read back.
        /// </summary>
        private static int SaveProvider(string cs, string key = "Kavenegar")
        {
            return new CommunicationProviderBLL().Save(new CommunicationProviderInfo
            {
                ProviderKey = key,
                ProviderTitle = "کاوه نگار",
                ChannelKey = "Sms",
                MessagesPerMinute = 30,
                IsActive = true
            }, true, cs);
        }

        /// <summary>
        /// Saves the event first, then a template whose event id is looked up by the event key, and
        /// returns the template id. That is why the two saves must stay in this order.
        /// </summary>
        private static int SaveEventAndTemplate(string cs, string eventKey, string templateKey)
        {
            new CommunicationEventBLL().Save(new CommunicationEventInfo { EventKey = eventKey, EventTitle = "رویداد " + eventKey, IsActive = true }, true, cs);
            return new CommunicationTemplateBLL().Save(new CommunicationTemplateInfo
            {
                IdCommunicationEvent = new CommunicationEventBLL().GetEventIdByKey(eventKey, cs),
                TemplateKey = templateKey,
                TemplateTitle = "قالب " + templateKey,
                BodyTemplate = "{PersonName} عزیز",
                ChannelKey = "Sms",
                IsActive = true
            }, true, cs);
        }

        [Fact]
        public void ProviderIsSavedListedFilteredAndDeleted()
        {
            using (var db = new TestDatabase())
            {
                var bll = new CommunicationProviderBLL();
                int id = SaveProvider(db.ConnectionString);
                // This provider has key Email but channel Sms. The next one has channel Email, so
                // the channel filter below must count by ChannelKey: 2 of the 3 rows.
                SaveProvider(db.ConnectionString, "Email");
                new CommunicationProviderBLL().Save(new CommunicationProviderInfo { ProviderKey = "Smtp", ChannelKey = "Email", IsActive = true }, true, db.ConnectionString);

                Assert.Equal(1, id);
                Assert.Equal(3, bll.GetProviders(db.ConnectionString).Rows.Count);
                Assert.Equal(2, bll.GetProvidersByChannelKey("Sms", db.ConnectionString).Rows.Count);

                CommunicationProviderInfo read = bll.GetProvider(id, db.ConnectionString);
                Assert.Equal("کاوه نگار", read.ProviderTitle);
                Assert.Equal(30, read.MessagesPerMinute);
                // The lookup ignores case: "SMS" and "kavenegar" still find the row saved as "Sms"
                // and "Kavenegar".
                Assert.Equal(id, bll.GetActiveProvider("SMS", "kavenegar", db.ConnectionString).IdCommunicationProvider);

                bll.Delete(id, db.ConnectionString);
                // After Delete, a read of the removed id returns null instead of throwing.
                Assert.Null(bll.GetCommunicationProvider(id, db.ConnectionString));
            }
        }

        [Fact]
        public void ProviderSettingsAreReadByIdKeyAndDictionaryThenDeleted()
        {
            using (var db = new TestDatabase())
            {
                var bll = new CommunicationProviderSettingBLL();
                // The key is saved with surrounding spaces. Later lookups by "apikey" still find
                // it, so neither the spaces nor the case affect matching.
                bll.Save(new CommunicationProviderSettingInfo { IdCommunicationProvider = 1, SettingKey = " ApiKey ", SettingValue = "key-1", IsSecret = true }, true, db.ConnectionString);
                bll.Save(new CommunicationProviderSettingInfo { IdCommunicationProvider = 1, SettingKey = "TimeoutSeconds", SettingValue = "20" }, true, db.ConnectionString);
                bll.Save(new CommunicationProviderSettingInfo { IdCommunicationProvider = 2, SettingKey = "Token", SettingValue = "t" }, true, db.ConnectionString);

                // Reads a setting by provider and a lowercase key, changes its value and saves
                // with false. Both the read by id and the read by key then show 45.
                CommunicationProviderSettingInfo timeout = bll.GetSetting(1, "timeoutseconds", db.ConnectionString);
                timeout.SettingValue = "45";
                bll.Save(timeout, false, db.ConnectionString);

                Assert.Equal("45", bll.GetCommunicationProviderSetting(timeout.IdCommunicationProviderSetting, db.ConnectionString).SettingValue);
                Assert.Equal("45", bll.GetSettingValue(1, "TimeoutSeconds", db.ConnectionString));
                // Token belongs to provider 2, so provider 1 gets null for it: settings are scoped
                // to their provider.
                Assert.Null(bll.GetSettingValue(1, "Token", db.ConnectionString));
                Assert.Equal(2, bll.GetCommunicationProviderSettings(1, db.ConnectionString).Rows.Count);
                Assert.Equal(3, bll.GetAllCommunicationProviderSettings(db.ConnectionString).Rows.Count);

                // The dictionary holds only provider 1's two settings, and lowercase keys find its
                // entries.
                Dictionary<string, string> settings = bll.GetSettingsDictionary(1, db.ConnectionString);
                Assert.Equal("key-1", settings["apikey"]);
                Assert.Equal(2, settings.Count);

                // One setting is deleted by provider and key, another by the id found through
                // GetSettingsByProvider, leaving one of the three.
                bll.Delete(1, "TimeoutSeconds", db.ConnectionString);
                bll.Delete(bll.GetSettingsByProvider(2, db.ConnectionString).Single().IdCommunicationProviderSetting, db.ConnectionString);
                Assert.Single(bll.GetAllCommunicationProviderSettings(db.ConnectionString).Rows);
            }
        }

        [Fact]
        public void EndpointsAreCheckedAndOneIsTheDefault()
        {
            using (var db = new TestDatabase())
            {
                var bll = new CommunicationProviderEndpointBLL();
                // Builds an active endpoint for provider 1 with the given URL and priority.
                Func<string, short, CommunicationProviderEndpointInfo> endpoint = (url, priority) => new CommunicationProviderEndpointInfo
                {
                    IdCommunicationProvider = 1,
                    EndpointTitle = "اصلی",
                    BaseUrl = url,
                    Priority = priority,
                    IsActive = true
                };

                // Save throws InvalidOperationException for a non-HTTP scheme, for text that does
                // not parse as a URL and for priority 0. The same kind of http address with
                // priority 1 is accepted below.
                Assert.Throws<InvalidOperationException>(() => bll.Save(endpoint("ftp://127.0.0.1/v1", 1), true, db.ConnectionString));
                Assert.Throws<InvalidOperationException>(() => bll.Save(endpoint("not a url", 1), true, db.ConnectionString));
                Assert.Throws<InvalidOperationException>(() => bll.Save(endpoint("http://127.0.0.1/v1", 0), true, db.ConnectionString));

                int first = bll.Save(endpoint("http://127.0.0.1:5001/v1", 1), true, db.ConnectionString);
                int second = bll.Save(endpoint("http://127.0.0.1:5002/v1", 2), true, db.ConnectionString);
                // Saving endpoints does not make one the default on its own; GetDefault returns
                // null until SetDefault chooses one.
                Assert.Null(bll.GetDefault(1, db.ConnectionString));

                // SetDefault moves the flag: after choosing second and then first, only first is
                // the default.
                bll.SetDefault(1, second, "admin", db.ConnectionString);
                Assert.Equal("http://127.0.0.1:5002/v1", bll.GetDefault(1, db.ConnectionString).BaseUrl);

                bll.SetDefault(1, first, "admin", db.ConnectionString);
                // GetByProvider returns first before second, so the flags read true, then false.
                Assert.Equal(new[] { true, false }, bll.GetByProvider(1, db.ConnectionString).Select(x => x.IsDefault));
                // Delete reports whether a row was removed: true the first time, false once the id
                // is gone.
                Assert.True(bll.Delete(second, db.ConnectionString));
                Assert.False(bll.Delete(second, db.ConnectionString));
            }
        }

        [Fact]
        public void SendersKeepOneDefaultPerProvider()
        {
            using (var db = new TestDatabase())
            {
                var bll = new CommunicationSenderBLL();
                // Both 1000 and 2000 are saved as default, and 2000 wins below. Saving a new
                // default therefore clears the previous one for that provider. Sender 3000 is
                // inactive.
                bll.Save(new CommunicationSenderInfo { IdCommunicationProvider = 1, ChannelKey = "Sms", SenderNumber = "1000", IsDefault = true, IsActive = true }, true, db.ConnectionString);
                bll.Save(new CommunicationSenderInfo { IdCommunicationProvider = 1, ChannelKey = "Sms", SenderNumber = "2000", IsDefault = true, IsActive = true }, true, db.ConnectionString);
                bll.Save(new CommunicationSenderInfo { IdCommunicationProvider = 1, ChannelKey = "Sms", SenderNumber = "3000", IsActive = false }, true, db.ConnectionString);

                Assert.Equal("2000", bll.GetDefaultSender(1, "Sms", db.ConnectionString).SenderNumber);
                // Active senders leave out 3000 and list the default 2000 before 1000, while
                // GetSendersByProvider still counts all three.
                Assert.Equal(new[] { "2000", "1000" }, bll.GetActiveSendersByProvider(1, "Sms", db.ConnectionString).Select(x => x.SenderNumber));
                Assert.Equal(3, bll.GetSendersByProvider(1, db.ConnectionString).Count);
                // Provider 2 has no senders, so no default is found.
                Assert.Null(bll.GetDefaultSender(2, "Sms", db.ConnectionString));

                // Id 2 is the sender 2000, the second one saved.
                bll.Delete(2, db.ConnectionString);
                Assert.Null(bll.GetSender(2, db.ConnectionString));
            }
        }

        [Fact]
        public void TemplatesAndEventsAreSavedListedAndDeleted()
        {
            using (var db = new TestDatabase())
            {
                var templates = new CommunicationTemplateBLL();
                int id = SaveEventAndTemplate(db.ConnectionString, "Person.Created", "PersonCreatedSms");

                CommunicationTemplateInfo read = templates.GetTemplate(id, db.ConnectionString);
                Assert.Equal("{PersonName} عزیز", read.BodyTemplate);
                // The template read carries EventTitle from its linked event, so GetTemplate
                // brings in the event row.
                Assert.Equal("رویداد Person.Created", read.EventTitle);

                read.BodyTemplate = "سلام {PersonName}";
                // Saving with false updates the row in place and returns the same id.
                Assert.Equal(id, templates.Save(read, false, db.ConnectionString));
                Assert.Equal("سلام {PersonName}", templates.GetTemplate(id, db.ConnectionString).BodyTemplate);
                Assert.Equal("رویداد Person.Created", templates.GetTemplates(db.ConnectionString).Rows[0]["EventTitle"]);
                Assert.Equal(id, templates.GetTemplateIdByKey("PersonCreatedSms", db.ConnectionString));

                var events = new CommunicationEventBLL();
                CommunicationEventInfo created = events.GetCommunicationEventByKey("Person.Created", db.ConnectionString);
                // Deactivating the event hides it from GetEvents, which lists only active events,
                // while GetCommunicationEvents still returns it.
                created.IsActive = false;
                events.Save(created, false, db.ConnectionString);
                Assert.False(events.GetCommunicationEvent(created.IdCommunicationEvent, db.ConnectionString).IsActive);
                Assert.Empty(events.GetEvents(db.ConnectionString).Rows);
                Assert.Single(events.GetCommunicationEvents(db.ConnectionString).Rows);

                templates.Delete(id, db.ConnectionString);
                // After the delete, the key lookup returns 0 instead of throwing, and asking for
                // id 0 returns null.
                Assert.Equal(0, templates.GetTemplateIdByKey("PersonCreatedSms", db.ConnectionString));
                Assert.Null(templates.GetTemplate(0, db.ConnectionString));
            }
        }

        [Fact]
        public void RulesAreSeededSwitchedAndResolved()
        {
            using (var db = new TestDatabase())
            {
                SaveEventAndTemplate(db.ConnectionString, "Laundry.Invoice.Saved", "InvoiceSms");
                SaveEventAndTemplate(db.ConnectionString, "Laundry.Order.Ready", "ReadySms");
                // Three seeds: two rules for the invoice event with different templates and
                // providers at priorities 3 and 1, and one rule for the ready event. No provider
                // rows exist, and seeding still succeeds.
                var seeds = new List<CommunicationRuleSeedInfo>
                {
                    new CommunicationRuleSeedInfo { EventKey = "Laundry.Invoice.Saved", TemplateKey = "InvoiceSms", ChannelKey = "Sms", ProviderKey = "Kavenegar", Priority = 3, IsActive = true },
                    new CommunicationRuleSeedInfo { EventKey = "Laundry.Invoice.Saved", TemplateKey = "ReadySms", ChannelKey = "Sms", ProviderKey = "HiroSms", Priority = 1, IsActive = true },
                    new CommunicationRuleSeedInfo { EventKey = "Laundry.Order.Ready", TemplateKey = "ReadySms", ChannelKey = "Sms", ProviderKey = "Kavenegar", Priority = 2, IsActive = true }
                };

                var seeder = new CommunicationRuleSeeder();
                // Seed returns the number of rules it added: 3 on the first run and 0 on a repeat
                // with the same seeds.
                Assert.Equal(3, seeder.Seed(seeds, "admin", db.ConnectionString));
                Assert.Equal(0, seeder.Seed(seeds, "admin", db.ConnectionString));
                // A seed whose event key has no saved event makes Seed throw.
                Assert.Throws<InvalidOperationException>(() => seeder.Seed(
                    new List<CommunicationRuleSeedInfo> { new CommunicationRuleSeedInfo { EventKey = "Unknown", TemplateKey = "InvoiceSms" } }, "admin", db.ConnectionString));

                var rules = new CommunicationRuleBLL();
                var resolver = new CommunicationRuleResolver();
                // Resolve returns an event's active rules by ascending priority, so HiroSms (1)
                // comes before Kavenegar (3).
                Assert.Equal(new[] { "HiroSms", "Kavenegar" }, resolver.Resolve("Laundry.Invoice.Saved", db.ConnectionString).Select(x => x.ProviderKey));

                // Switching off one event and template pair leaves the Kavenegar invoice rule and
                // does not touch the ready event's rule.
                rules.SetRuleActiveByEventAndTemplateKey("Laundry.Invoice.Saved", "ReadySms", false, db.ConnectionString);
                Assert.Equal("Kavenegar", resolver.Resolve("Laundry.Invoice.Saved", db.ConnectionString).Single().ProviderKey);
                Assert.Single(resolver.Resolve("Laundry.Order.Ready", db.ConnectionString));

                // Switching off by event key disables every rule of that event. The rows remain,
                // as the count of 3 shows.
                rules.SetRuleActiveByEventKey("Laundry.Invoice.Saved", false, db.ConnectionString);
                Assert.Empty(resolver.Resolve("Laundry.Invoice.Saved", db.ConnectionString));
                Assert.Equal(3, rules.GetCommunicationRules(db.ConnectionString).Rows.Count);

                // Rule 3 is the ready-event rule. With its id reset to 0 it looks like a new rule,
                // and IsDuplicateRule matches it to the stored copy.
                CommunicationRuleInfo rule = rules.GetCommunicationRule(3, db.ConnectionString);
                rule.IdCommunicationRule = 0;
                Assert.True(rules.IsDuplicateRule(rule, db.ConnectionString));

                // The recipient is inserted with plain SQL and read back through
                // GetRecipientsByRuleId for rule 3.
                db.Execute("INSERT INTO Com_CommunicationRuleRecipient (IdCommunicationRule, RecipientKey) VALUES (3, N'Customer')");
                Assert.Equal("Customer", new CommunicationRuleRecipientBLL().GetRecipientsByRuleId(3, db.ConnectionString).Single().RecipientKey);
            }
        }

        [Fact]
        public void ConfigurationGathersProviderSenderEndpointAndSettings()
        {
            using (var db = new TestDatabase())
            {
                int id = SaveProvider(db.ConnectionString);
                new CommunicationSenderBLL().Save(new CommunicationSenderInfo { IdCommunicationProvider = id, ChannelKey = "Sms", SenderNumber = "10004346", IsDefault = true, IsActive = true }, true, db.ConnectionString);
                var endpoints = new CommunicationProviderEndpointBLL();
                endpoints.Save(new CommunicationProviderEndpointInfo { IdCommunicationProvider = id, EndpointTitle = "a", BaseUrl = "http://127.0.0.1:5001/v1", Priority = 1, IsActive = true }, true, db.ConnectionString);
                // Endpoint b has priority 2 but is flagged default, and Resolve returns b below,
                // so the default flag wins over priority.
                endpoints.Save(new CommunicationProviderEndpointInfo { IdCommunicationProvider = id, EndpointTitle = "b", BaseUrl = "http://127.0.0.1:5002/v1", Priority = 2, IsActive = true, IsDefault = true }, true, db.ConnectionString);
                new CommunicationProviderSettingBLL().Save(new CommunicationProviderSettingInfo { IdCommunicationProvider = id, SettingKey = "ApiKey", SettingValue = "key-1" }, true, db.ConnectionString);

                CommunicationResolvedConfiguration configuration = new CommunicationConfigurationBLL().Resolve("Sms", "Kavenegar", db.ConnectionString);

                Assert.Equal(id, configuration.Provider.IdCommunicationProvider);
                Assert.Equal("10004346", configuration.Sender.SenderNumber);
                Assert.Equal("http://127.0.0.1:5002/v1", configuration.Endpoint.BaseUrl);
                Assert.Equal("key-1", configuration.Settings["ApiKey"]);
                // No provider row exists for HiroSms, so Resolve returns null rather than a
                // partial configuration.
                Assert.Null(new CommunicationConfigurationBLL().Resolve("Sms", "HiroSms", db.ConnectionString));
            }
        }
    }
}
