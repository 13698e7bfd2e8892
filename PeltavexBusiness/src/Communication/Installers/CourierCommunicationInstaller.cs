/*
 * Seeds the database with the SMS event, message template and sending rule for a saved courier
 * invoice, after first running the shared common installation. Install is the only public entry.
 * It calls the common installer, then three Ensure steps in a fixed order: event, template, rule.
 * The event and template steps look up their key and insert only when the lookup returns zero or
 * less, so running Install again leaves existing event and template rows unchanged. The three
 * steps are linked only by repeated key strings, which must stay identical across them.
 */
using System;
using System.Collections.Generic;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication.Installers
{
    public class CourierCommunicationInstaller
    {
        /// <summary>
        /// Each installer class creates its own common installer. Running Install on this class and
        /// on another installer therefore runs the common installation once per installer.
        /// </summary>
        private readonly CommonCommunicationInstaller commonInstaller;
        private readonly CommunicationEventDAL eventDal;
        private readonly CommunicationTemplateDAL templateDal;
        private readonly CommunicationRuleSeeder ruleSeeder;
        private readonly CommunicationTemplateFooterBuilder footerBuilder;

        /// <summary>
        /// Helpers are created directly, not passed in. Every call below takes the connection
        /// string as an argument, so the instance keeps no per-database state of its own.
        /// </summary>
        public CourierCommunicationInstaller()
        {
            commonInstaller = new CommonCommunicationInstaller();
            eventDal = new CommunicationEventDAL();
            templateDal = new CommunicationTemplateDAL();
            ruleSeeder = new CommunicationRuleSeeder();
            footerBuilder = new CommunicationTemplateFooterBuilder();
        }

        public void Install(string connectionString, string userName)
        {
            commonInstaller.Install(connectionString, userName);
            InstallCourierItems(connectionString, userName);
        }

        private void InstallCourierItems(string connectionString, string userName)
        {
            // The order matters. The template step reads the event id by key, so the event row
            // must be inserted first. Otherwise the template would be stored with whatever id the
            // lookup gives for a missing key.
            EnsureInvoiceSavedEvent(connectionString, userName);
            EnsureInvoiceSavedTemplate(connectionString, userName);
            EnsureInvoiceSavedRule(connectionString, userName);
        }

        private void EnsureInvoiceSavedEvent(string connectionString, string userName)
        {
            var eventId = eventDal.GetEventIdByKey("Courier.Invoice.Saved", connectionString);

            if (eventId > 0)
            {
                return;
            }

            var eventInfo = new CommunicationEventInfo
            {
                EventKey = "Courier.Invoice.Saved",
                EventTitle = "ثبت فاکتور پیک موتوری",
                Description = "این رویداد پس از ثبت موفق فاکتور پیک موتوری اجرا می‌شود.",
                IsActive = true,
                CreateUser = userName
            };

            eventDal.InsertCommunicationEvent(eventInfo, connectionString);
        }

        private void EnsureInvoiceSavedTemplate(string connectionString, string userName)
        {
            var eventId = eventDal.GetEventIdByKey("Courier.Invoice.Saved", connectionString);
            // Only the template key is checked. An existing template is never updated, so changes
            // to the text below reach only databases that do not yet have this key.
            var existingTemplateId = templateDal.GetTemplateIdByKey("CourierInvoiceSavedSms", connectionString);

            if (existingTemplateId > 0)
            {
                return;
            }

            // The lines are joined with Environment.NewLine, so the stored separator depends on
            // the platform the installer runs on. Tokens such as {CourierName} and {RouteName} are
            // stored as literal text.
            string bodyTemplate =
                "{PersonName} گرامی" + Environment.NewLine +
                "فاکتور شماره {InvoiceNumber} برای شما ثبت گردید." + Environment.NewLine +
                "پیک: {CourierName}" + Environment.NewLine +
                "مسیر: {RouteName}" + Environment.NewLine +
                "مبلغ: {TotalAmount}";

            var templateInfo = new CommunicationTemplateInfo
            {
                IdCommunicationEvent = eventId,
                TemplateKey = "CourierInvoiceSavedSms",
                TemplateTitle = "پیامک ثبت فاکتور پیک موتوری",
                SubjectTemplate = string.Empty,
                BodyTemplate = footerBuilder.Build(bodyTemplate, connectionString),
                Description = "قالب پیش‌فرض پیامک ثبت فاکتور پیک موتوری",
                ChannelKey = "SMS",
                IsSystem = false,
                IsActive = true,
                CreateUser = userName
            };

            templateDal.InsertTemplate(templateInfo, connectionString);
        }

        private void EnsureInvoiceSavedRule(string connectionString, string userName)
        {
            var seeds = new List<CommunicationRuleSeedInfo>
            {
                new CommunicationRuleSeedInfo
                {
                    // EventKey and TemplateKey repeat the keys from the two steps above. Renaming
                    // one in only one place breaks the link between the rule and its event or
                    // template.
                    EventKey = "Courier.Invoice.Saved",
                    RuleTitle = "ارسال پیامک ثبت فاکتور پیک موتوری",
                    ChannelKey = "SMS",
                    TemplateKey = "CourierInvoiceSavedSms",
                    ProviderKey = "Kavenegar",
                    Priority = 3,
                    IsActive = true,
                    Description = "قانون پیش‌فرض ارسال پیامک پس از ثبت موفق فاکتور پیک موتوری"
                }
            };

            ruleSeeder.Seed(seeds, userName, connectionString);
        }
    }
}
