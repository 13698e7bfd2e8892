/*
 * Seeds the carpet-cleaning messaging setup: it runs the shared installer first, then four groups
 * of items. The groups cover invoice saved, invoice link ready, reservation created, and pickup
 * assigned to a provider. Each group ensures an event, then an SMS template bound to that event's
 * id, then a rule that ties the event key to the template key. Events and templates are inserted
 * only when a lookup by key returns no positive id, so running Install again does not add
 * duplicates. Inside each group the order must stay event, template, rule, because the template
 * step reads the event id back by key.
 */
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;
using System;
using System.Collections.Generic;

namespace Peltavex.Business.Communication.Installers
{
    //05-02-2026 - زیرمجموعه کاربری قالیشویی برای مدیریت قوانین ارتباطی
    public class CarpetCommunicationInstaller
    {
        /// <summary>
        /// These helpers are built once per installer and shared by all twelve item steps and by
        /// the shared installer call.
        /// </summary>
        private readonly CommonCommunicationInstaller commonInstaller;
        private readonly CommunicationEventDAL eventDal;
        private readonly CommunicationTemplateDAL templateDal;
        private readonly CommunicationRuleSeeder ruleSeeder;
        private readonly CommunicationTemplateFooterBuilder footerBuilder;

        public CarpetCommunicationInstaller()
        {
            commonInstaller = new CommonCommunicationInstaller();
            eventDal = new CommunicationEventDAL();
            templateDal = new CommunicationTemplateDAL();
            ruleSeeder = new CommunicationRuleSeeder();
            footerBuilder = new CommunicationTemplateFooterBuilder();
        }

        public void Install(string connectionString, string userName)
        {
            // The shared installer runs first, so its events, templates and rules exist before any
            // carpet-specific item is added.
            commonInstaller.Install(connectionString, userName);
            InstallCarpetItems(connectionString, userName);
        }

        //31-12-2025 - نصب قوانین پیشفرض قالیشویی
        private void InstallCarpetItems(string connectionString, string userName)
        {
            // Each group runs as a triple. The event must exist before its template looks up the
            // event id, and both keys must exist before the rule refers to them.
            EnsureInvoiceSavedEvent(connectionString, userName);
            EnsureInvoiceSavedTemplate(connectionString, userName);
            EnsureInvoiceSavedRule(connectionString, userName);

            // The link-ready group stores a template whose body is only a fixed title, not a
            // placeholder text.
            EnsureInvoiceLinkReadyEvent(connectionString, userName);
            EnsureInvoiceLinkReadyTemplate(connectionString, userName);
            EnsureInvoiceLinkReadyRule(connectionString, userName);

            // The reservation group targets the customer. Its template carries the reservation
            // code, date and time.
            EnsureReservationCreatedEvent(connectionString, userName);
            EnsureReservationCreatedTemplate(connectionString, userName);
            EnsureReservationCreatedRule(connectionString, userName);

            //05-02-2026 - نصب رویداد ارسال اطلاعات مسیر به خدمات دهنده
            EnsurePickupAssignedEvent(connectionString, userName);
            // The pickup group sends the route details to the assigned provider rather than to the
            // customer.
            EnsurePickupAssignedTemplate(connectionString, userName);
            EnsurePickupAssignedRule(connectionString, userName);
        }

        private void EnsureInvoiceSavedEvent(string connectionString, string userName)
        {
            var eventKey = "Carpet.Invoice.Saved";
            // A positive id means this event key is already installed, and the method returns
            // without changes.
            var eventId = eventDal.GetEventIdByKey(eventKey, connectionString);
            if (eventId > 0)
            {
                return;
            }

            var info = new CommunicationEventInfo();
            info.EventKey = eventKey;
            info.EventTitle = "ثبت یا ویرایش فاکتور قالیشویی";
            // The description says the event covers both saving and editing an invoice, unlike the
            // car wash event, which covers saving only.
            info.Description = "این رویداد پس از ثبت یا ویرایش موفق فاکتور قالیشویی اجرا می\u200Cشود.";
            info.IsActive = true;
            info.CreateUser = userName;

            eventDal.InsertCommunicationEvent(info, connectionString);
        }

        private void EnsureInvoiceSavedTemplate(string connectionString, string userName)
        {
            var eventKey = "Carpet.Invoice.Saved";
            var templateKey = "CarpetInvoiceSavedSms";
            // The event id is fetched before the existence check but is only needed when a new
            // template is inserted.
            var eventId = eventDal.GetEventIdByKey(eventKey, connectionString);
            // The lookup is by template key only. An installed template is left as is, even if its
            // body differs from the text below.
            var templateId = templateDal.GetTemplateIdByKey(templateKey, connectionString);
            if (templateId > 0)
            {
                return;
            }

            // The braces hold placeholders such as {RemainingAmount} and {DeliveryDate}, stored
            // literally. The lines are joined with Environment.NewLine.
            var bodyBase = "{PersonName} گرامی" + Environment.NewLine +
                           "فاکتور شماره {InvoiceNumber} ثبت/بروزرسانی شد." + Environment.NewLine +
                           "مبلغ فاکتور: {TotalAmount}" + Environment.NewLine +
                           "مبلغ مانده: {RemainingAmount}" + Environment.NewLine +
                           "تاریخ تحویل: {DeliveryDate}";

            // The footer builder receives the base text and the connection string, and its result
            // becomes the stored body.
            var body = footerBuilder.Build(bodyBase, connectionString);

            var info = new CommunicationTemplateInfo();
            // This holds whatever the lookup returned for the event key. If the event step did not
            // store a row, that value is stored here as is.
            info.IdCommunicationEvent = eventId;
            info.TemplateKey = templateKey;
            info.TemplateTitle = "پیامک ثبت یا ویرایش فاکتور قالیشویی";
            info.SubjectTemplate = string.Empty;
            info.BodyTemplate = body;
            info.Description = "قالب پیش\u200Cفرض پیامک ثبت یا ویرایش فاکتور قالیشویی";
            info.ChannelKey = "SMS";
            info.IsSystem = false;
            info.IsActive = true;
            info.CreateUser = userName;

            templateDal.InsertTemplate(info, connectionString);
        }

        private void EnsureInvoiceSavedRule(string connectionString, string userName)
        {
            var seeds = new List<CommunicationRuleSeedInfo>();
            seeds.Add(new CommunicationRuleSeedInfo
            {
                EventKey = "Carpet.Invoice.Saved",
                RuleTitle = "ارسال پیامک ثبت یا ویرایش فاکتور قالیشویی",
                ChannelKey = "SMS",
                TemplateKey = "CarpetInvoiceSavedSms",
                ProviderKey = "Kavenegar",
                Priority = 3,
                IsActive = true,
                Description = "قانون پیش\u200Cفرض ارسال پیامک پس از ثبت یا ویرایش موفق فاکتور قالیشویی"
            });

            ruleSeeder.Seed(seeds, userName, connectionString);
        }

        //21-12-2025 - نصب رویداد علامتگذاری لینک رسمی فاکتور قالیشویی
        private void EnsureInvoiceLinkReadyEvent(string connectionString, string userName)
        {
            // This event key must match the one used by the link-ready template and rule below.
            var eventKey = "Carpet.Invoice.LinkReady";
            var eventId = eventDal.GetEventIdByKey(eventKey, connectionString);
            if (eventId > 0)
            {
                return;
            }

            var info = new CommunicationEventInfo();
            info.EventKey = eventKey;
            info.EventTitle = "ارسال لینک فاکتور قالیشویی";
            info.Description = "این رویداد پس از ایجاد موفق لینک آنلاین فاکتور قالیشویی اجرا می\u200Cشود.";
            info.IsActive = true;
            info.CreateUser = userName;

            eventDal.InsertCommunicationEvent(info, connectionString);
        }

        //21-12-2025 - نصب قالب پیشفرض ارسال لینک فاکتور قالیشویی
        private void EnsureInvoiceLinkReadyTemplate(string connectionString, string userName)
        {
            var eventKey = "Carpet.Invoice.LinkReady";
            var templateKey = "CarpetInvoiceLinkReadySms";
            // The same lookup pattern applies: read the event id, then skip everything if the
            // template key already has a positive id.
            var eventId = eventDal.GetEventIdByKey(eventKey, connectionString);
            var templateId = templateDal.GetTemplateIdByKey(templateKey, connectionString);
            if (templateId > 0)
            {
                return;
            }

            var info = new CommunicationTemplateInfo();
            info.IdCommunicationEvent = eventId;
            info.TemplateKey = templateKey;
            info.TemplateTitle = "پیامک لینک فاکتور قالیشویی";
            info.SubjectTemplate = string.Empty;
            // No footer builder is used here. The body is a plain title, and the description
            // states that the final text is produced by the link-building part of the system.
            info.BodyTemplate = "ارسال لینک فاکتور قالیشویی";
            info.Description = "قالب ساختاری ارسال لینک فاکتور قالیشویی؛ متن نهایی توسط سیستم ساخت لینک تولید می\u200Cشود.";
            info.ChannelKey = "SMS";
            info.IsSystem = false;
            info.IsActive = true;
            info.CreateUser = userName;

            templateDal.InsertTemplate(info, connectionString);
        }

        //21-12-2025 - نصب قانون پیشفرض ارسال لینک فاکتور قالیشویی
        private void EnsureInvoiceLinkReadyRule(string connectionString, string userName)
        {
            var seeds = new List<CommunicationRuleSeedInfo>();

            // This rule is seeded in a list of one item, with the same channel, provider key and
            // priority value as the other carpet rules.
            seeds.Add(new CommunicationRuleSeedInfo
            {
                EventKey = "Carpet.Invoice.LinkReady",
                RuleTitle = "ارسال پیامک لینک فاکتور قالیشویی",
                ChannelKey = "SMS",
                TemplateKey = "CarpetInvoiceLinkReadySms",
                ProviderKey = "Kavenegar",
                Priority = 3,
                IsActive = true,
                Description = "قانون پیش\u200Cفرض ارسال لینک فاکتور قالیشویی"
            });

            // Any existing-rule check happens inside the seeder, not here.
            ruleSeeder.Seed(seeds, userName, connectionString);
        }

        //03-03-2026 - ثبت رویداد پیامکی تأیید رزرو قالیشویی برای مشتری
        private void EnsureReservationCreatedEvent(string connectionString, string userName)
        {
            // The key is checked first, so a second run does not insert this reservation event
            // again.
            var eventKey = "Carpet.Reservation.Created";
            var eventId = eventDal.GetEventIdByKey(eventKey, connectionString);
            if (eventId > 0)
            {
                return;
            }

            var info = new CommunicationEventInfo();
            info.EventKey = eventKey;
            info.EventTitle = "ثبت رزرو قالیشویی";
            info.Description = "این رویداد پس از ثبت موفق رزرو قالیشویی برای مشتری اجرا می\u200Cشود.";
            info.IsActive = true;
            info.CreateUser = userName;

            eventDal.InsertCommunicationEvent(info, connectionString);
        }

        //03-03-2026 - ثبت قالب پیامکی تأیید رزرو قالیشویی برای مشتری
        private void EnsureReservationCreatedTemplate(string connectionString, string userName)
        {
            var eventKey = "Carpet.Reservation.Created";
            var templateKey = "CarpetReservationCreatedSms";
            // This reads the reservation event's id so that the new template row can point to it.
            var eventId = eventDal.GetEventIdByKey(eventKey, connectionString);
            var templateId = templateDal.GetTemplateIdByKey(templateKey, connectionString);
            if (templateId > 0)
            {
                return;
            }

            // This body has four lines, with {PersonName}, {ReservationCode}, {ReservationDate}
            // and {ReservationTime} left for later substitution.
            var bodyBase = "{PersonName} گرامی" + Environment.NewLine +
                           "رزرو شما با کد {ReservationCode} ثبت شد." + Environment.NewLine +
                           "تاریخ: {ReservationDate}" + Environment.NewLine +
                           "ساعت: {ReservationTime}";

            // As with the invoice template, the body is stored only after it passes through the
            // footer builder.
            var body = footerBuilder.Build(bodyBase, connectionString);

            var info = new CommunicationTemplateInfo();
            info.IdCommunicationEvent = eventId;
            info.TemplateKey = templateKey;
            info.TemplateTitle = "پیامک ثبت رزرو قالیشویی";
            info.SubjectTemplate = string.Empty;
            info.BodyTemplate = body;
            info.Description = "قالب پیش\u200Cفرض اطلاع\u200Cرسانی ثبت رزرو قالیشویی به مشتری";
            info.ChannelKey = "SMS";
            info.IsSystem = false;
            info.IsActive = true;
            info.CreateUser = userName;

            templateDal.InsertTemplate(info, connectionString);
        }

        //03-03-2026 - ثبت قانون پیامکی تأیید رزرو قالیشویی برای مشتری
        private void EnsureReservationCreatedRule(string connectionString, string userName)
        {
            // The rule's event key and template key are the same strings used by the two
            // reservation steps above.
            var seeds = new List<CommunicationRuleSeedInfo>();

            seeds.Add(new CommunicationRuleSeedInfo
            {
                EventKey = "Carpet.Reservation.Created",
                RuleTitle = "ارسال پیامک ثبت رزرو قالیشویی به مشتری",
                ChannelKey = "SMS",
                TemplateKey = "CarpetReservationCreatedSms",
                ProviderKey = "Kavenegar",
                Priority = 3,
                IsActive = true,
                Description = "قانون پیش\u200Cفرض اطلاع\u200Cرسانی ثبت رزرو قالیشویی به مشتری"
            });

            ruleSeeder.Seed(seeds, userName, connectionString);
        }

        //05-02-2026 - ثبت رویداد پیامکی ارسال اطلاعات مسیر به خدمات دهنده
        private void EnsurePickupAssignedEvent(string connectionString, string userName)
        {
            // This event is keyed separately from the reservation event, even though both carry
            // reservation data.
            var eventKey = "Carpet.Pickup.Assigned";
            var eventId = eventDal.GetEventIdByKey(eventKey, connectionString);
            if (eventId > 0)
            {
                return;
            }

            var info = new CommunicationEventInfo();
            info.EventKey = eventKey;
            info.EventTitle = "ارجاع برداشت فرش به خدمات\u200Cدهنده";
            info.Description = "این رویداد پس از ارجاع برداشت فرش به راننده یا خدمات\u200Cدهنده اجرا می\u200Cشود.";
            info.IsActive = true;
            info.CreateUser = userName;

            eventDal.InsertCommunicationEvent(info, connectionString);
        }

        //05-02-2026 - ثبت قالب پیامکی ارسال اطلاعات مسیر به خدمات دهنده
        private void EnsurePickupAssignedTemplate(string connectionString, string userName)
        {
            var eventKey = "Carpet.Pickup.Assigned";
            var templateKey = "CarpetPickupAssignedSms";
            // The event id is looked up by key, so the event step above must already have run.
            var eventId = eventDal.GetEventIdByKey(eventKey, connectionString);
            var templateId = templateDal.GetTemplateIdByKey(templateKey, connectionString);
            if (templateId > 0)
            {
                return;
            }

            // The first line is addressed with {ProviderName}, while {PersonName} and
            // {CustomerMobile} identify the customer. There are nine lines in all, ending with
            // {Description}.
            var bodyBase = "{ProviderName} گرامی" + Environment.NewLine +
                           "یک آدرس برداشت برای شما ثبت گردیده است." + Environment.NewLine +
                           "کد رزرو: {ReservationCode}" + Environment.NewLine +
                           "مشتری: {PersonName}" + Environment.NewLine +
                           "موبایل: {CustomerMobile}" + Environment.NewLine +
                           "آدرس: {Address}" + Environment.NewLine +
                           "تاریخ: {ReservationDate}" + Environment.NewLine +
                           "ساعت: {ReservationTime}" + Environment.NewLine +
                           "توضیحات: {Description}";

            // The nine-line base text goes through the footer builder before it is stored.
            var body = footerBuilder.Build(bodyBase, connectionString);

            var info = new CommunicationTemplateInfo();
            info.IdCommunicationEvent = eventId;
            info.TemplateKey = templateKey;
            info.TemplateTitle = "پیامک ارجاع برداشت فرش";
            info.SubjectTemplate = string.Empty;
            info.BodyTemplate = body;
            info.Description = "قالب پیش\u200Cفرض اطلاع\u200Cرسانی برداشت فرش به راننده یا خدمات\u200Cدهنده";
            info.ChannelKey = "SMS";
            info.IsSystem = false;
            info.IsActive = true;
            info.CreateUser = userName;

            templateDal.InsertTemplate(info, connectionString);
        }

        //05-02-2026 - ثبت قانون پیامکی ارسال اطلاعات مسیر به خدمات دهنده
        private void EnsurePickupAssignedRule(string connectionString, string userName)
        {
            var seeds = new List<CommunicationRuleSeedInfo>();
            // The pickup rule uses the same channel, provider key and priority value as the other
            // three carpet rules.
            seeds.Add(new CommunicationRuleSeedInfo
            {
                EventKey = "Carpet.Pickup.Assigned",
                RuleTitle = "ارسال پیامک برداشت فرش به خدمات\u200Cدهنده",
                ChannelKey = "SMS",
                TemplateKey = "CarpetPickupAssignedSms",
                ProviderKey = "Kavenegar",
                Priority = 3,
                IsActive = true,
                Description = "قانون پیش\u200Cفرض ارسال اطلاعات برداشت فرش به راننده یا خدمات\u200Cدهنده"
            });

            // With this call, all four carpet groups are done, and the whole Install call returns.
            ruleSeeder.Seed(seeds, userName, connectionString);
        }
    }
}
