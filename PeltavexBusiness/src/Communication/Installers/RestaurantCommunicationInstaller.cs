/*
 * Seeds the restaurant SMS setup in two groups, saved invoice and delivery assigned, after running
 * the shared common installation. Each group runs event, then template, then rule. The event and
 * template steps insert only when their key lookup returns zero or less, so repeated runs keep
 * existing rows unchanged. Each template gets its event id by looking up the event key, which is
 * why the event step comes first. Each rule seed repeats the event and template keys of its group.
 */
using System;
using System.Collections.Generic;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication.Installers
{
    public class RestaurantCommunicationInstaller
    {
        /// <summary>
        /// All helpers are built in the constructor and receive the connection string on every
        /// call. None of them is bound to one database.
        /// </summary>
        private readonly CommonCommunicationInstaller commonInstaller;
        private readonly CommunicationEventDAL eventDal;
        private readonly CommunicationTemplateDAL templateDal;
        private readonly CommunicationRuleSeeder ruleSeeder;
        private readonly CommunicationTemplateFooterBuilder footerBuilder;

        public RestaurantCommunicationInstaller()
        {
            commonInstaller = new CommonCommunicationInstaller();
            eventDal = new CommunicationEventDAL();
            templateDal = new CommunicationTemplateDAL();
            ruleSeeder = new CommunicationRuleSeeder();
            footerBuilder = new CommunicationTemplateFooterBuilder();
        }

        public void Install(string connectionString, string userName)
        {
            // The common installation runs first. A separate instance of it exists per installer
            // class, so running several installers repeats it.
            commonInstaller.Install(connectionString, userName);
            InstallRestaurantItems(connectionString, userName);
        }

        private void InstallRestaurantItems(string connectionString, string userName)
        {
            // Saved-invoice group. The template step depends on the event row created just before
            // it.
            EnsureInvoiceSavedEvent(connectionString, userName);
            EnsureInvoiceSavedTemplate(connectionString, userName);
            EnsureInvoiceSavedRule(connectionString, userName);

            // Delivery-assigned group, with the same event, template, rule order and dependency.
            EnsureDeliveryAssignedEvent(connectionString, userName);
            EnsureDeliveryAssignedTemplate(connectionString, userName);
            EnsureDeliveryAssignedRule(connectionString, userName);
        }

        private void EnsureInvoiceSavedEvent(string connectionString, string userName)
        {
            // A positive id means the event exists and the method returns without writing.
            var eventId = eventDal.GetEventIdByKey("Restaurant.Invoice.Saved", connectionString);

            if (eventId > 0)
            {
                return;
            }

            var eventInfo = new CommunicationEventInfo
            {
                EventKey = "Restaurant.Invoice.Saved",
                EventTitle = "ثبت فاکتور رستوران",
                Description = "این رویداد پس از ثبت موفق فاکتور رستوران اجرا می‌شود.",
                IsActive = true,
                CreateUser = userName
            };

            eventDal.InsertCommunicationEvent(eventInfo, connectionString);
        }

        private void EnsureInvoiceSavedTemplate(string connectionString, string userName)
        {
            // The event id is looked up before the template check and used only if an insert
            // follows.
            var eventId = eventDal.GetEventIdByKey("Restaurant.Invoice.Saved", connectionString);
            var existingTemplateId = templateDal.GetTemplateIdByKey("RestaurantInvoiceSavedSms", connectionString);

            // Only the template key decides. An existing template keeps its old body, so edits
            // below reach only databases that lack the key.
            if (existingTemplateId > 0)
            {
                return;
            }

            // Lines are joined with Environment.NewLine. The body ends with the {Items} token, and
            // all tokens are stored as literal text.
            string bodyTemplate =
                "{PersonName} گرامی" + Environment.NewLine +
                "فاکتور شماره {InvoiceNumber} برای شما ثبت گردید." + Environment.NewLine +
                "مبلغ فاکتور: {TotalAmount}" + Environment.NewLine +
                "{Items}";

            var templateInfo = new CommunicationTemplateInfo
            {
                IdCommunicationEvent = eventId,
                TemplateKey = "RestaurantInvoiceSavedSms",
                TemplateTitle = "پیامک ثبت فاکتور رستوران",
                SubjectTemplate = string.Empty,
                BodyTemplate = footerBuilder.Build(bodyTemplate, connectionString),
                Description = "قالب پیش‌فرض پیامک ثبت فاکتور رستوران",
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
                    // Must match the event key and template key used above, or the rule will not
                    // refer to the rows just ensured.
                    EventKey = "Restaurant.Invoice.Saved",
                    RuleTitle = "ارسال پیامک ثبت فاکتور رستوران",
                    ChannelKey = "SMS",
                    TemplateKey = "RestaurantInvoiceSavedSms",
                    ProviderKey = "Kavenegar",
                    Priority = 3,
                    IsActive = true,
                    Description = "قانون پیش‌فرض ارسال پیامک پس از ثبت موفق فاکتور رستوران"
                }
            };

            ruleSeeder.Seed(seeds, userName, connectionString);
        }

        private void EnsureDeliveryAssignedEvent(string connectionString, string userName)
        {
            var eventId = eventDal.GetEventIdByKey("Restaurant.Delivery.Assigned", connectionString);

            if (eventId > 0)
            {
                return;
            }

            var eventInfo = new CommunicationEventInfo
            {
                EventKey = "Restaurant.Delivery.Assigned",
                EventTitle = "تحویل سفارش به پیک",
                Description = "این رویداد پس از تعیین پیک برای سفارش رستوران اجرا می‌شود.",
                IsActive = true,
                CreateUser = userName
            };

            eventDal.InsertCommunicationEvent(eventInfo, connectionString);
        }

        private void EnsureDeliveryAssignedTemplate(string connectionString, string userName)
        {
            // Reads the delivery-assigned event id created by the previous step. Called first, it
            // would read the id returned for a missing key.
            var eventId = eventDal.GetEventIdByKey("Restaurant.Delivery.Assigned", connectionString);
            var existingTemplateId = templateDal.GetTemplateIdByKey("RestaurantDeliveryAssignedSms", connectionString);

            if (existingTemplateId > 0)
            {
                return;
            }

            // Uses {DeliveryName} for the courier's name, alongside {InvoiceNumber} and
            // {TotalAmount}, joined by Environment.NewLine.
            string bodyTemplate =
                "{PersonName} گرامی" + Environment.NewLine +
                "سفارش شما به پیک {DeliveryName} تحویل گردید." + Environment.NewLine +
                "شماره فاکتور: {InvoiceNumber}" + Environment.NewLine +
                "مبلغ فاکتور: {TotalAmount}";

            var templateInfo = new CommunicationTemplateInfo
            {
                IdCommunicationEvent = eventId,
                TemplateKey = "RestaurantDeliveryAssignedSms",
                TemplateTitle = "پیامک تحویل سفارش به پیک",
                SubjectTemplate = string.Empty,
                BodyTemplate = footerBuilder.Build(bodyTemplate, connectionString),
                Description = "قالب پیش‌فرض اطلاع‌رسانی تحویل سفارش رستوران به پیک",
                ChannelKey = "SMS",
                IsSystem = false,
                IsActive = true,
                CreateUser = userName
            };

            templateDal.InsertTemplate(templateInfo, connectionString);
        }

        private void EnsureDeliveryAssignedRule(string connectionString, string userName)
        {
            var seeds = new List<CommunicationRuleSeedInfo>
            {
                new CommunicationRuleSeedInfo
                {
                    // Same keys as the two delivery-assigned steps. Like the saved-invoice rule,
                    // it is seeded active with priority 3.
                    EventKey = "Restaurant.Delivery.Assigned",
                    RuleTitle = "ارسال پیامک تحویل سفارش به پیک",
                    ChannelKey = "SMS",
                    TemplateKey = "RestaurantDeliveryAssignedSms",
                    ProviderKey = "Kavenegar",
                    Priority = 3,
                    IsActive = true,
                    Description = "قانون پیش‌فرض ارسال پیامک پس از تعیین پیک سفارش"
                }
            };

            ruleSeeder.Seed(seeds, userName, connectionString);
        }
    }
}
