/*
 * Seeds the car wash messaging setup into the database named by the connection string. It first
 * runs the shared installer, then ensures one event, one SMS template tied to that event, and one
 * rule that links the two by key. Events and templates are looked up by key and inserted only when
 * no positive id comes back, so a repeated run leaves existing rows alone. The steps must run in
 * the order event, template, rule, because the template reads the event id that the first step may
 * have just inserted.
 */
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;
using System;
using System.Collections.Generic;

namespace Peltavex.Business.Communication.Installers
{
    //06-02-2026 - زیرمجموعه کاربری کارواش برای پیام های ثبت فاکتور
    public class CarWashCommunicationInstaller
    {
        /// <summary>
        /// The constructor creates each helper once and every step reuses it. Each call takes the
        /// connection string, so one instance is not tied to a single database.
        /// </summary>
        private readonly CommonCommunicationInstaller commonInstaller;
        private readonly CommunicationEventDAL eventDal;
        private readonly CommunicationTemplateDAL templateDal;
        private readonly CommunicationRuleSeeder ruleSeeder;
        private readonly CommunicationTemplateFooterBuilder footerBuilder;

        public CarWashCommunicationInstaller()
        {
            commonInstaller = new CommonCommunicationInstaller();
            eventDal = new CommunicationEventDAL();
            templateDal = new CommunicationTemplateDAL();
            ruleSeeder = new CommunicationRuleSeeder();
            footerBuilder = new CommunicationTemplateFooterBuilder();
        }

        public void Install(string connectionString, string userName)
        {
            // The shared events, templates and rules go in before the car wash items, using the
            // same connection string and user name.
            commonInstaller.Install(connectionString, userName);
            InstallCarWashItems(connectionString, userName);
        }

        //06-02-2026 - نصب قوانین اختصاصی کارواش
        private void InstallCarWashItems(string connectionString, string userName)
        {
            // Order matters here: the template step looks up the event id that the event step
            // writes.
            EnsureInvoiceSavedEvent(connectionString, userName);
            EnsureInvoiceSavedTemplate(connectionString, userName);
            EnsureInvoiceSavedRule(connectionString, userName);
        }

        private void EnsureInvoiceSavedEvent(string connectionString, string userName)
        {
            var eventKey = "CarWash.Invoice.Saved";
            // A positive id means the event key is already stored, so the method returns and
            // leaves that row unchanged.
            var eventId = eventDal.GetEventIdByKey(eventKey, connectionString);
            if (eventId > 0)
            {
                return;
            }

            var info = new CommunicationEventInfo();
            info.EventKey = eventKey;
            info.EventTitle = "ثبت فاکتور کارواش";
            info.Description = "این رویداد پس از ثبت موفق فاکتور کارواش اجرا می\u200Cشود.";
            info.IsActive = true;
            info.CreateUser = userName;

            eventDal.InsertCommunicationEvent(info, connectionString);
        }

        private void EnsureInvoiceSavedTemplate(string connectionString, string userName)
        {
            var eventKey = "CarWash.Invoice.Saved";
            var templateKey = "CarWashInvoiceSavedSms";
            // The event id is read even when the template already exists, but it is used only when
            // a new template is built.
            var eventId = eventDal.GetEventIdByKey(eventKey, connectionString);
            // The template is matched by key alone, so an existing template keeps its stored body
            // even if the text below is later edited.
            var templateId = templateDal.GetTemplateIdByKey(templateKey, connectionString);
            if (templateId > 0)
            {
                return;
            }

            // Placeholders in braces, such as {InvoiceNumber} and {Items}, are stored literally.
            // The lines are joined with Environment.NewLine, so the separator depends on the
            // platform the installer runs on.
            var bodyBase = "{PersonName} گرامی" + Environment.NewLine +
                           "فاکتور شماره {InvoiceNumber} ثبت شد." + Environment.NewLine +
                           "مبلغ فاکتور: {TotalAmount}" + Environment.NewLine +
                           "{VisitMessage}" + Environment.NewLine +
                           "{Items}";

            // The base text goes through the footer builder, together with the connection string,
            // before it is stored as the body.
            var body = footerBuilder.Build(bodyBase, connectionString);

            var info = new CommunicationTemplateInfo();
            info.IdCommunicationEvent = eventId;
            info.TemplateKey = templateKey;
            info.TemplateTitle = "پیامک ثبت فاکتور کارواش";
            // SMS templates have no subject, so an empty string is stored instead of null.
            info.SubjectTemplate = string.Empty;
            info.BodyTemplate = body;
            info.Description = "قالب پیش\u200Cفرض پیامک ثبت فاکتور کارواش";
            info.ChannelKey = "SMS";
            info.IsSystem = false;
            info.IsActive = true;
            info.CreateUser = userName;

            templateDal.InsertTemplate(info, connectionString);
        }

        private void EnsureInvoiceSavedRule(string connectionString, string userName)
        {
            var seeds = new List<CommunicationRuleSeedInfo>();
            // The event key and template key must match the strings used by the two steps above,
            // because the rule refers to those rows only by key.
            seeds.Add(new CommunicationRuleSeedInfo
            {
                EventKey = "CarWash.Invoice.Saved",
                RuleTitle = "ارسال پیامک ثبت فاکتور کارواش",
                ChannelKey = "SMS",
                TemplateKey = "CarWashInvoiceSavedSms",
                ProviderKey = "Kavenegar",
                Priority = 3,
                IsActive = true,
                Description = "قانون پیش\u200Cفرض ارسال پیامک پس از ثبت موفق فاکتور کارواش"
            });

            // This method does no existence check of its own; how a rule that already exists is
            // handled is left to the seeder.
            ruleSeeder.Seed(seeds, userName, connectionString);
        }
    }
}
