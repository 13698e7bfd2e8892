/*
 * Seeds the shared messaging setup that the shown installers for specific software types run
 * first. It covers the new-person welcome, birthday greeting, customer club bonus, and manual
 * advertising events. For each of these it ensures an event, an SMS template bound to the event
 * id, and a rule that joins event key to template key. Event and template inserts happen only when
 * a lookup by key returns no positive id, so repeated runs do not add duplicates. Templates read
 * their event id back from the database, so each event step must finish before its template step.
 */
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;
using System.Collections.Generic;

namespace Peltavex.Business.Communication.Installers
{
    //31-12-2025 - نصب قوانین پیشفرض عمومی خوشامدگویی و تولد
    public class CommonCommunicationInstaller
    {
        /// <summary>
        /// Each helper is created once in the constructor and reused by every step; the connection
        /// string is passed on each call.
        /// </summary>
        private readonly CommunicationEventDAL eventDal;
        private readonly CommunicationTemplateDAL templateDal;
        private readonly CommunicationRuleSeeder ruleSeeder;
        private readonly CommunicationTemplateFooterBuilder footerBuilder;

        public CommonCommunicationInstaller()
        {
            eventDal = new CommunicationEventDAL();
            templateDal = new CommunicationTemplateDAL();
            ruleSeeder = new CommunicationRuleSeeder();
            footerBuilder = new CommunicationTemplateFooterBuilder();
        }

        /// <summary>
        /// The welcome and birthday items are handled in batches: both events, then both templates,
        /// then both rules. The club and advertising items are then handled one triple at a time.
        /// </summary>
        public void Install(string connectionString, string userName)
        {
            // Both events must be stored here before EnsureTemplates looks up their ids.
            EnsureEvents(connectionString, userName);
            EnsureTemplates(connectionString, userName);
            // These two rules refer to the template keys stored by EnsureTemplates.
            EnsureRules(connectionString, userName);
            //20-12-2025 - نصب قوانین پیشفرض باشگاه مشتریان
            EnsureCustomerClubBonusEvent(connectionString, userName);
            EnsureCustomerClubBonusTemplate(connectionString, userName);
            EnsureCustomerClubBonusRule(connectionString, userName);
            //27-02-2026 - نصب قانون پیشفرض ارسال پیامک تبلیغاتی عمومی از طریق هیرو
            EnsureManualAdvertisingEvent(connectionString, userName);
            EnsureManualAdvertisingTemplate(connectionString, userName);
            EnsureManualAdvertisingRule(connectionString, userName);
        }

        private void EnsureEvents(string connectionString, string userName)
        {
            // Each call checks and inserts one event independently, so if one key already exists,
            // the other can still be inserted.
            EnsureEvent("Person.Created", "ثبت شخص جدید", "این رویداد پس از ثبت شخص جدید اجرا می\u200Cشود.", connectionString, userName);
            EnsureEvent("Person.Birthday", "تولد شخص", "این رویداد برای ارسال پیام تبریک تولد شخص اجرا می\u200Cشود.", connectionString, userName);
        }

        /// <summary>
        /// This shared helper checks for an existing event, then inserts it. The welcome and
        /// birthday events are added through it, while the club and advertising events use their
        /// own copies of the same check.
        /// </summary>
        private void EnsureEvent(string eventKey, string eventTitle, string description, string connectionString, string userName)
        {
            // A positive id means the key is already stored, and the method returns without
            // updating the title or description.
            var id = eventDal.GetEventIdByKey(eventKey, connectionString);
            if (id > 0)
            {
                return;
            }

            var info = new CommunicationEventInfo();
            info.EventKey = eventKey;
            info.EventTitle = eventTitle;
            info.Description = description;
            info.IsActive = true;
            info.CreateUser = userName;

            eventDal.InsertCommunicationEvent(info, connectionString);
        }

        /// <summary>
        /// Each template gets the id of its own event by key. This is why EnsureEvents must run
        /// first.
        /// </summary>
        private void EnsureTemplates(string connectionString, string userName)
        {
            // This value is passed straight into the template row. The method does not check it
            // before passing it on.
            var welcomeEventId = eventDal.GetEventIdByKey("Person.Created", connectionString);
            EnsureTemplate(welcomeEventId, "PersonCreatedSms",
                "پیامک خوشامدگویی مشتری جدید",
                "سلام {PersonName}، به مجموعه ما خوش آمدید. کد اشتراک شما {PersonCode} می\u200Cباشد.",
                "قالب پیش\u200Cفرض پیامک پس از ثبت مشتری جدید",
                connectionString,
                userName);

            // The birthday template is linked to the birthday event's id, not to the welcome
            // event's id.
            var birthdayEventId = eventDal.GetEventIdByKey("Person.Birthday", connectionString);
            EnsureTemplate(birthdayEventId, "PersonBirthdaySms",
                "پیامک تبریک تولد",
                "{PersonName} عزیز، تولدتان مبارک. آرزوی سلامتی و شادی برای شما داریم.",
                "قالب پیش\u200Cفرض پیامک تبریک تولد",
                connectionString,
                userName);
        }

        /// <summary>
        /// This shared template helper is used by the welcome, birthday and club bonus templates.
        /// It fixes the channel to SMS, leaves the subject empty, and marks the template as active
        /// and non-system.
        /// </summary>
        private void EnsureTemplate(int idCommunicationEvent, string templateKey, string templateTitle, string bodyTemplate, string description, string connectionString, string userName)
        {
            // An existing template key stops the insert, so changes to the body text here do not
            // reach databases that already have the template.
            var templateId = templateDal.GetTemplateIdByKey(templateKey, connectionString);
            if (templateId > 0)
            {
                return;
            }

            // The given body goes through the footer builder before it is stored.
            var body = footerBuilder.Build(bodyTemplate, connectionString);

            var info = new CommunicationTemplateInfo();
            // This is the event id that the caller looked up, stored as the template's link to its
            // event.
            info.IdCommunicationEvent = idCommunicationEvent;
            info.TemplateKey = templateKey;
            info.TemplateTitle = templateTitle;
            info.SubjectTemplate = string.Empty;
            info.BodyTemplate = body;
            info.Description = description;
            info.ChannelKey = "SMS";
            info.IsSystem = false;
            info.IsActive = true;
            info.CreateUser = userName;

            templateDal.InsertTemplate(info, connectionString);
        }

        /// <summary>
        /// Both rules are passed to the seeder in one list, which keeps their order: welcome first,
        /// then birthday.
        /// </summary>
        private void EnsureRules(string connectionString, string userName)
        {
            var seeds = new List<CommunicationRuleSeedInfo>();

            // The event and template keys here must equal those stored by EnsureEvents and
            // EnsureTemplates.
            seeds.Add(new CommunicationRuleSeedInfo
            {
                EventKey = "Person.Created",
                RuleTitle = "ارسال پیامک خوشامدگویی مشتری جدید",
                ChannelKey = "SMS",
                TemplateKey = "PersonCreatedSms",
                ProviderKey = "Kavenegar",
                Priority = 5,
                IsActive = true,
                Description = "قانون عمومی ارسال پیامک پس از ثبت شخص جدید"
            });

            seeds.Add(new CommunicationRuleSeedInfo
            {
                EventKey = "Person.Birthday",
                RuleTitle = "ارسال پیامک تبریک تولد",
                ChannelKey = "SMS",
                TemplateKey = "PersonBirthdaySms",
                ProviderKey = "Kavenegar",
                Priority = 5,
                IsActive = true,
                Description = "قانون عمومی ارسال پیامک تبریک تولد شخص"
            });

            // One seeder call handles both rules. Any existing-rule handling takes place inside
            // the seeder.
            ruleSeeder.Seed(seeds, userName, connectionString);
        }

        //20-12-2025 - نصب رویداد پیامکی افزایش اعتبار باشگاه مشتریان
        private void EnsureCustomerClubBonusEvent(string connectionString, string userName)
        {
            // The club bonus event is checked by key and inserted only when no positive id comes
            // back.
            var eventKey = "CustomerClub.BonusCreated";
            var eventId = eventDal.GetEventIdByKey(eventKey, connectionString);
            if (eventId > 0)
            {
                return;
            }

            var info = new CommunicationEventInfo();
            info.EventKey = eventKey;
            info.EventTitle = "افزایش اعتبار باشگاه مشتریان";
            info.Description = "این رویداد پس از ایجاد اعتبار یا جایزه جدید در باشگاه مشتریان اجرا می\u200Cشود.";
            info.IsActive = true;
            info.CreateUser = userName;

            eventDal.InsertCommunicationEvent(info, connectionString);
        }

        //20-12-2025 - نصب قالب پیشفرض افزایش اعتبار باشگاه مشتریان
        private void EnsureCustomerClubBonusTemplate(string connectionString, string userName)
        {
            // The event id is read first so that the shared EnsureTemplate helper can store it on
            // the new row.
            var eventId = eventDal.GetEventIdByKey("CustomerClub.BonusCreated", connectionString);
            var templateKey = "CustomerClubBonusCreatedSms";
            // This is the fully qualified System.Environment.NewLine, since this file imports only
            // collections, not System.
            var bodyBase = "{PersonName} گرامی" + System.Environment.NewLine +
                           "مبلغ {RewardAmount} به اعتبار باشگاه مشتریان شما اضافه شد." + System.Environment.NewLine +
                           "اعتبار قابل استفاده شما: {WalletBalance}";
            // The existence check and footer handling happen inside EnsureTemplate, so this method
            // has no check of its own.
            EnsureTemplate(eventId, templateKey, "پیامک افزایش اعتبار باشگاه مشتریان", bodyBase, "قالب پیش\u200Cفرض پیامک افزایش اعتبار باشگاه مشتریان", connectionString, userName);
        }

        //20-12-2025 - نصب قانون پیشفرض افزایش اعتبار باشگاه مشتریان
        private void EnsureCustomerClubBonusRule(string connectionString, string userName)
        {
            var seeds = new List<CommunicationRuleSeedInfo>();

            // This rule's priority value differs from the welcome and birthday rules. The value is
            // passed to the seeder as it stands.
            seeds.Add(new CommunicationRuleSeedInfo
            {
                EventKey = "CustomerClub.BonusCreated",
                RuleTitle = "ارسال پیامک افزایش اعتبار باشگاه مشتریان",
                ChannelKey = "SMS",
                TemplateKey = "CustomerClubBonusCreatedSms",
                ProviderKey = "Kavenegar",
                Priority = 2,
                IsActive = true,
                Description = "قانون عمومی ارسال پیامک پس از افزایش اعتبار باشگاه مشتریان"
            });

            ruleSeeder.Seed(seeds, userName, connectionString);
        }

        //27-02-2026 - ثبت رویداد پیامک تبلیغاتی عمومی
        private void EnsureManualAdvertisingEvent(string connectionString, string userName)
        {
            // This event is used for free-form advertising, sent by manual entry, from a
            // spreadsheet, or to a list of people.
            var eventKey = "General.ManualAdvertising";
            var eventId = eventDal.GetEventIdByKey(eventKey, connectionString);
            if (eventId > 0)
            {
                return;
            }

            var info = new CommunicationEventInfo();
            info.EventKey = eventKey;
            info.EventTitle = "ارسال پیامک تبلیغاتی";
            info.Description = "این رویداد برای ارسال پیامک\u200Cهای تبلیغاتی عمومی از طریق ورود دستی، اکسل یا لیست اشخاص استفاده می\u200Cشود.";
            info.IsActive = true;
            info.CreateUser = userName;

            eventDal.InsertCommunicationEvent(info, connectionString);
        }

        //27-02-2026 - ثبت قالب پیشفرض پیامک تبلیغاتی عمومی
        private void EnsureManualAdvertisingTemplate(string connectionString, string userName)
        {
            // The lookup result becomes the template's event id, so EnsureManualAdvertisingEvent
            // must run first.
            var eventId = eventDal.GetEventIdByKey("General.ManualAdvertising", connectionString);
            var templateKey = "GeneralManualAdvertisingSms";
            // The template is found by key, and the method skips everything when it already
            // exists.
            if (templateDal.GetTemplateIdByKey(templateKey, connectionString) > 0)
            {
                return;
            }

            var info = new CommunicationTemplateInfo();
            info.IdCommunicationEvent = eventId;
            info.TemplateKey = templateKey;
            info.TemplateTitle = "پیامک تبلیغاتی عمومی";
            info.SubjectTemplate = string.Empty;
            // The body is a single {MessageText} placeholder, so the whole message text is
            // supplied at send time. It does not go through the footer builder.
            info.BodyTemplate = "{MessageText}";
            info.Description = "قالب عمومی ارسال پیامک تبلیغاتی";
            info.ChannelKey = "SMS";
            info.IsSystem = false;
            info.IsActive = true;
            info.CreateUser = userName;

            templateDal.InsertTemplate(info, connectionString);
        }

        //27-02-2026 - ثبت قانون عمومی اختصاصی پیامک تبلیغاتی از طریق هیرو
        private void EnsureManualAdvertisingRule(string connectionString, string userName)
        {
            var seeds = new List<CommunicationRuleSeedInfo>();

            // The rule uses the provider key HiroSms instead of the one used by the other shared
            // rules.
            seeds.Add(new CommunicationRuleSeedInfo
            {
                EventKey = "General.ManualAdvertising",
                RuleTitle = "ارسال پیامک تبلیغاتی عمومی",
                ChannelKey = "SMS",
                TemplateKey = "GeneralManualAdvertisingSms",
                ProviderKey = "HiroSms",
                Priority = 10,
                IsActive = true,
                Description = "قانون عمومی ارسال پیامک\u200Cهای تبلیغاتی فقط از طریق هیرو"
            });

            // As with the other rule steps, any existing-rule handling is left to the seeder.
            ruleSeeder.Seed(seeds, userName, connectionString);
        }
    }
}
