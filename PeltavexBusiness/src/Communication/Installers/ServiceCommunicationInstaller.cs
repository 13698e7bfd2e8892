/*
 * Installs the communication setup for service company invoices. Install first runs the common
 * installer, then ensures, in order, the Service.Invoice.Saved event, its SMS template and a rule
 * tying the event and template to an SMS provider. The event and template steps look up their key
 * first and return when it already exists, so a repeated Install leaves those rows alone.
 */
using System;
using System.Collections.Generic;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication.Installers
{
    public class ServiceCommunicationInstaller
    {
        private readonly CommonCommunicationInstaller commonInstaller;
        private readonly CommunicationEventDAL eventDal;
        private readonly CommunicationTemplateDAL templateDal;
        private readonly CommunicationRuleSeeder ruleSeeder;
        private readonly CommunicationTemplateFooterBuilder footerBuilder;

        public ServiceCommunicationInstaller()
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
            InstallServiceItems(connectionString, userName);
        }

        private void InstallServiceItems(string connectionString, string userName)
        {
            // The order matters: the template stores the id of the event ensured by the first
            // step, and the rule names both the event key and the template key.
            EnsureInvoiceSavedEvent(connectionString, userName);
            EnsureInvoiceSavedTemplate(connectionString, userName);
            EnsureInvoiceSavedRule(connectionString, userName);
        }

        private void EnsureInvoiceSavedEvent(string connectionString, string userName)
        {
            // A positive id means the event already exists; zero or less means it must be
            // inserted.
            int idEvent = eventDal.GetEventIdByKey("Service.Invoice.Saved", connectionString);
            if (idEvent > 0)
            {
                return;
            }

            var item = new CommunicationEventInfo
            {
                EventKey = "Service.Invoice.Saved",
                EventTitle = "ثبت فاکتور شرکت خدماتی",
                Description = "این رویداد پس از ثبت موفق فاکتور شرکت خدماتی اجرا می‌شود.",
                IsActive = true,
                CreateUser = userName
            };

            eventDal.InsertCommunicationEvent(item, connectionString);
        }

        private void EnsureInvoiceSavedTemplate(string connectionString, string userName)
        {
            // The event id is read before the template check and is the value stored on a new
            // template; because the event step runs first, it refers to the event just ensured.
            int idEvent = eventDal.GetEventIdByKey("Service.Invoice.Saved", connectionString);
            int existing = templateDal.GetTemplateIdByKey("ServiceInvoiceSavedSms", connectionString);

            if (existing > 0)
            {
                return;
            }

            // The names in braces, PersonName, InvoiceNumber and TotalAmount, are the same as Data
            // keys that the invoice publish requests in this code fill.
            string rawBody =
                "{PersonName} گرامی" + Environment.NewLine +
                "فاکتور شماره {InvoiceNumber} برای شما ثبت گردید." + Environment.NewLine +
                "مبلغ فاکتور: {TotalAmount}" + Environment.NewLine +
                "با تشکر";

            // The stored body is the footer builder's output for the raw text, not rawBody itself,
            // and the subject stays empty for this SMS channel.
            var item = new CommunicationTemplateInfo
            {
                IdCommunicationEvent = idEvent,
                TemplateKey = "ServiceInvoiceSavedSms",
                TemplateTitle = "پیامک ثبت فاکتور شرکت خدماتی",
                SubjectTemplate = string.Empty,
                BodyTemplate = footerBuilder.Build(rawBody, connectionString),
                Description = "قالب پیش‌فرض پیامک ثبت فاکتور شرکت خدماتی",
                ChannelKey = "SMS",
                IsSystem = false,
                IsActive = true,
                CreateUser = userName
            };

            templateDal.InsertTemplate(item, connectionString);
        }

        private void EnsureInvoiceSavedRule(string connectionString, string userName)
        {
            // The rule goes to the seeder as a one-item seed list along with the user name; the
            // provider key, priority and flags are used exactly as written.
            var seeds = new List<CommunicationRuleSeedInfo>
            {
                new CommunicationRuleSeedInfo
                {
                    EventKey = "Service.Invoice.Saved",
                    RuleTitle = "ارسال پیامک ثبت فاکتور شرکت خدماتی",
                    ChannelKey = "SMS",
                    TemplateKey = "ServiceInvoiceSavedSms",
                    ProviderKey = "Kavenegar",
                    Priority = 3,
                    IsActive = true,
                    Description = "قانون پیش‌فرض ارسال پیامک پس از ثبت موفق فاکتور شرکت خدماتی"
                }
            };

            ruleSeeder.Seed(seeds, userName, connectionString);
        }
    }
}
