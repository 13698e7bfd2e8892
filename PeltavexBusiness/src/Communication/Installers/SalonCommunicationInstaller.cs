/*
 * Seeds the salon SMS event, template and rule for a saved invoice, after the shared common
 * installation runs. Install calls the common installer, then the event, template and rule steps
 * in that order. The template looks up its event by key, so the event step must come before it.
 * Event and template are inserted only when their key lookup returns zero or less, so reruns leave
 * them unchanged. The rule seed repeats both keys.
 */
using System;
using System.Collections.Generic;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication.Installers
{
    public class SalonCommunicationInstaller
    {
        /// <summary>
        /// Each helper is created per installer and every call passes the connection string, so one
        /// instance can be used against different databases.
        /// </summary>
        private readonly CommonCommunicationInstaller commonInstaller;
        private readonly CommunicationEventDAL eventDal;
        private readonly CommunicationTemplateDAL templateDal;
        private readonly CommunicationRuleSeeder ruleSeeder;
        private readonly CommunicationTemplateFooterBuilder footerBuilder;

        public SalonCommunicationInstaller()
        {
            commonInstaller = new CommonCommunicationInstaller();
            eventDal = new CommunicationEventDAL();
            templateDal = new CommunicationTemplateDAL();
            ruleSeeder = new CommunicationRuleSeeder();
            footerBuilder = new CommunicationTemplateFooterBuilder();
        }

        public void Install(string connectionString, string userName)
        {
            // Runs the common installation before the salon items. Another installer's Install
            // would run it again through its own instance.
            commonInstaller.Install(connectionString, userName);
            InstallSalonItems(connectionString, userName);
        }

        private void InstallSalonItems(string connectionString, string userName)
        {
            // Event first, because the template step reads the event id by key. Then the template,
            // then the rule that names both keys.
            EnsureInvoiceSavedEvent(connectionString, userName);
            EnsureInvoiceSavedTemplate(connectionString, userName);
            EnsureInvoiceSavedRule(connectionString, userName);
        }

        private void EnsureInvoiceSavedEvent(string connectionString, string userName)
        {
            // A positive id skips the insert. Any other result leads to inserting the event.
            var eventId = eventDal.GetEventIdByKey("Salon.Invoice.Saved", connectionString);

            if (eventId > 0)
            {
                return;
            }

            var eventInfo = new CommunicationEventInfo
            {
                EventKey = "Salon.Invoice.Saved",
                EventTitle = "ثبت فاکتور آرایشگاه",
                Description = "این رویداد پس از ثبت موفق فاکتور آرایشگاه اجرا می‌شود.",
                IsActive = true,
                CreateUser = userName
            };

            eventDal.InsertCommunicationEvent(eventInfo, connectionString);
        }

        private void EnsureInvoiceSavedTemplate(string connectionString, string userName)
        {
            var eventId = eventDal.GetEventIdByKey("Salon.Invoice.Saved", connectionString);
            // Existence is checked by template key only. A stored template is never overwritten
            // here.
            var existingTemplateId = templateDal.GetTemplateIdByKey("SalonInvoiceSavedSms", connectionString);

            if (existingTemplateId > 0)
            {
                return;
            }

            // Four lines joined by Environment.NewLine. The last is fixed closing text, and the
            // tokens stay literal.
            string bodyTemplate =
                "{PersonName} گرامی" + Environment.NewLine +
                "فاکتور شماره {InvoiceNumber} برای شما ثبت گردید." + Environment.NewLine +
                "مبلغ فاکتور: {TotalAmount}" + Environment.NewLine +
                "با تشکر";

            var templateInfo = new CommunicationTemplateInfo
            {
                IdCommunicationEvent = eventId,
                TemplateKey = "SalonInvoiceSavedSms",
                TemplateTitle = "پیامک ثبت فاکتور آرایشگاه",
                SubjectTemplate = string.Empty,
                BodyTemplate = footerBuilder.Build(bodyTemplate, connectionString),
                Description = "قالب پیش‌فرض پیامک ثبت فاکتور آرایشگاه",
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
                    // Keys must equal those used by the event and template steps above for the
                    // rule to refer to them.
                    EventKey = "Salon.Invoice.Saved",
                    RuleTitle = "ارسال پیامک ثبت فاکتور آرایشگاه",
                    ChannelKey = "SMS",
                    TemplateKey = "SalonInvoiceSavedSms",
                    ProviderKey = "Kavenegar",
                    Priority = 3,
                    IsActive = true,
                    Description = "قانون پیش‌فرض ارسال پیامک پس از ثبت موفق فاکتور آرایشگاه"
                }
            };

            ruleSeeder.Seed(seeds, userName, connectionString);
        }
    }
}
