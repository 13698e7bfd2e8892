/*
 * Seeds the laundry SMS setup in five groups after running the shared common installation. The
 * groups cover saved invoice, invoice link, order ready, delivery verification code and
 * uncollected-order reminder. Each group runs the same three steps in order: insert the event if
 * its key lookup returns zero or less, insert the template if its key is missing, then hand a
 * one-item rule seed to the rule seeder. The template step links to its event through an id read
 * by the same event key, so each event step must run before its template step. Groups share no
 * data beyond the helper instances.
 */
using System;
using System.Collections.Generic;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Communication;

namespace Peltavex.Business.Communication.Installers
{
    public class LaundryCommunicationInstaller
    {
        /// <summary>
        /// Every helper is created in the constructor and used only through calls that receive the
        /// connection string. The same instance can therefore serve any database passed to Install.
        /// </summary>
        private readonly CommonCommunicationInstaller commonInstaller;
        private readonly CommunicationEventDAL eventDal;
        private readonly CommunicationRuleSeeder ruleSeeder;
        private readonly CommunicationTemplateDAL templateDal;
        private readonly CommunicationTemplateFooterBuilder footerBuilder;
        public LaundryCommunicationInstaller()
        {
            commonInstaller = new CommonCommunicationInstaller();
            eventDal = new CommunicationEventDAL();
            templateDal = new CommunicationTemplateDAL();
            ruleSeeder = new CommunicationRuleSeeder();
            footerBuilder = new CommunicationTemplateFooterBuilder();
        }

        public void Install(string connectionString, string userName)
        {
            // Common items are installed before the laundry ones. Because this class builds its
            // own common installer, combining it with another installer's Install repeats that
            // step.
            commonInstaller.Install(connectionString, userName);
            InstallLaundryItems(connectionString, userName);
        }

        private void InstallLaundryItems(string connectionString, string userName)
        {
            // Within each group the order is event, then template, then rule. The template looks
            // up the event id, so swapping the first two calls would store the template against a
            // missing event.
            EnsureInvoiceSavedEvent(connectionString, userName);
            EnsureInvoiceSavedTemplate(connectionString, userName);
            EnsureInvoiceSavedRule(connectionString, userName);
            EnsureInvoiceLinkReadyEvent(connectionString, userName);
            EnsureInvoiceLinkReadyTemplate(connectionString, userName);
            EnsureInvoiceLinkReadyRule(connectionString, userName);

            EnsureOrderReadyEvent(connectionString, userName);
            EnsureOrderReadyTemplate(connectionString, userName);
            EnsureOrderReadyRule(connectionString, userName);
            EnsureDeliveryVerificationCodeEvent(connectionString, userName);
            EnsureDeliveryVerificationCodeTemplate(connectionString, userName);
            EnsureDeliveryVerificationCodeRule(connectionString, userName);
            EnsureUncollectedReminderEvent(connectionString, userName);
            EnsureUncollectedReminderTemplate(connectionString, userName);
            EnsureUncollectedReminderRule(connectionString, userName);
        }

        private void EnsureInvoiceSavedEvent(string connectionString, string userName)
        {
            // A positive id means the event already exists and nothing is written. A result of
            // zero or less falls through to the insert below.
            var eventId = eventDal.GetEventIdByKey("Laundry.Invoice.Saved", connectionString);
            if (eventId > 0)
            {
                return;
            }

            var eventInfo = new CommunicationEventInfo
            {
                EventKey = "Laundry.Invoice.Saved",
                EventTitle = "ثبت یا ویرایش فاکتور خشکشویی",
                Description = "این رویداد پس از ثبت یا ویرایش موفق فاکتور خشکشویی اجرا می‌شود.",
                IsActive = true,
                CreateUser = userName
            };

            eventDal.InsertCommunicationEvent(eventInfo, connectionString);
        }

        private void EnsureInvoiceSavedTemplate(string connectionString, string userName)
        {
            // The event id is read even when the template turns out to exist. It is only used if
            // the template has to be inserted.
            var eventId = eventDal.GetEventIdByKey("Laundry.Invoice.Saved", connectionString);
            // Existence is judged by template key alone. An existing row is left exactly as it is,
            // including its body and event link.
            var existingTemplateId = templateDal.GetTemplateIdByKey("LaundryInvoiceSavedSms", connectionString);
            if (existingTemplateId > 0)
            {
                return;
            }

            // The body has five lines joined by Environment.NewLine. The last line is only the
            // {Items} token, and every token is stored as literal text.
            string bodyTemplate =
                "{PersonName} گرامی" + Environment.NewLine +
                "فاکتور شماره {InvoiceNumber} ثبت/بروزرسانی شد." + Environment.NewLine +
                "مبلغ مانده: {RemainingAmount}" + Environment.NewLine +
                "تاریخ تحویل: {DeliveryDate}" + Environment.NewLine +
                "{Items}";

            var templateInfo = new CommunicationTemplateInfo
            {
                IdCommunicationEvent = eventId,
                TemplateKey = "LaundryInvoiceSavedSms",
                TemplateTitle = "پیامک ثبت یا ویرایش فاکتور خشکشویی",
                SubjectTemplate = string.Empty,
                BodyTemplate = footerBuilder.Build(bodyTemplate, connectionString),
                Description = "قالب پیش‌فرض پیامک ثبت یا ویرایش فاکتور خشکشویی",
                ChannelKey = "SMS",
                IsSystem = false,
                IsActive = true,
                CreateUser = userName
            };

            templateDal.InsertTemplate(templateInfo, connectionString);
        }


        private void EnsureInvoiceSavedRule(string connectionString, string userName)
        {
            var seeds = new System.Collections.Generic.List<CommunicationRuleSeedInfo>
            {
                new CommunicationRuleSeedInfo
                {
                    // These keys must match the event key and template key used in the two methods
                    // above.
                    EventKey = "Laundry.Invoice.Saved",
                    RuleTitle = "ارسال پیامک ثبت یا ویرایش فاکتور خشکشویی",
                    ChannelKey = "SMS",
                    TemplateKey = "LaundryInvoiceSavedSms",
                    ProviderKey = "Kavenegar",
                    Priority = 3,
                    IsActive = true,
                    Description = "قانون پیش‌فرض ارسال پیامک پس از ثبت یا ویرایش موفق فاکتور خشکشویی"
                }
            };

            ruleSeeder.Seed(seeds, userName, connectionString);
        }

        private void EnsureInvoiceLinkReadyEvent(string connectionString, string userName)
        {
            // Same check-then-insert pattern as the saved-invoice event, keyed by the link-ready
            // event key.
            var eventId = eventDal.GetEventIdByKey("Laundry.Invoice.LinkReady", connectionString);
            if (eventId > 0)
            {
                return;
            }

            var eventInfo = new CommunicationEventInfo
            {
                EventKey = "Laundry.Invoice.LinkReady",
                EventTitle = "ارسال فاکتور به صورت لینک",
                Description = "این رویداد پس از ایجاد موفق لینک آنلاین فاکتور خشکشویی اجرا می‌شود.",
                IsActive = true,
                CreateUser = userName
            };

            eventDal.InsertCommunicationEvent(eventInfo, connectionString);
        }

        private void EnsureInvoiceLinkReadyTemplate(string connectionString, string userName)
        {
            var eventId = eventDal.GetEventIdByKey("Laundry.Invoice.LinkReady", connectionString);
            var existingTemplateId = templateDal.GetTemplateIdByKey("LaundryInvoiceLinkReadySms", connectionString);
            if (existingTemplateId > 0)
            {
                return;
            }

            // The whole message is the single token {MessageText}. The template adds no fixed
            // wording of its own.
            string bodyTemplate = "{MessageText}";

            var templateInfo = new CommunicationTemplateInfo
            {
                IdCommunicationEvent = eventId,
                TemplateKey = "LaundryInvoiceLinkReadySms",
                TemplateTitle = "پیامک لینک فاکتور خشکشویی",
                SubjectTemplate = string.Empty,
                BodyTemplate = bodyTemplate,
                Description = "قالب پیش‌فرض ارسال لینک فاکتور خشکشویی",
                ChannelKey = "SMS",
                IsSystem = false,
                IsActive = true,
                CreateUser = userName
            };

            templateDal.InsertTemplate(templateInfo, connectionString);
        }

        private void EnsureInvoiceLinkReadyRule(string connectionString, string userName)
        {
            var seeds = new System.Collections.Generic.List<CommunicationRuleSeedInfo>
            {
                new CommunicationRuleSeedInfo
                {
                    EventKey = "Laundry.Invoice.LinkReady",
                    RuleTitle = "ارسال پیامک لینک فاکتور خشکشویی",
                    ChannelKey = "SMS",
                    TemplateKey = "LaundryInvoiceLinkReadySms",
                    ProviderKey = "Kavenegar",
                    Priority = 3,
                    IsActive = true,
                    Description = "قانون پیش‌فرض ارسال پیامک لینک فاکتور خشکشویی"
                }
            };

            ruleSeeder.Seed(seeds, userName, connectionString);
        }

        private void EnsureOrderReadyEvent(string connectionString, string userName)
        {
            // A positive id skips the insert, so repeated installs keep one event row per key as
            // far as this lookup is concerned.
            var eventId = eventDal.GetEventIdByKey("Laundry.Order.Ready", connectionString);
            if (eventId > 0)
            {
                return;
            }

            var eventInfo = new CommunicationEventInfo
            {
                EventKey = "Laundry.Order.Ready",
                EventTitle = "آماده شدن سفارش خشکشویی",
                Description = "این رویداد پس از آماده شدن کامل تمام آیتم‌های یک فاکتور خشکشویی اجرا می‌شود.",
                IsActive = true,
                CreateUser = userName
            };

            eventDal.InsertCommunicationEvent(eventInfo, connectionString);
        }

        private void EnsureOrderReadyTemplate(string connectionString, string userName)
        {
            var eventId = eventDal.GetEventIdByKey("Laundry.Order.Ready", connectionString);
            var existingTemplateId = templateDal.GetTemplateIdByKey("LaundryOrderReadySms", connectionString);
            if (existingTemplateId > 0)
            {
                return;
            }

            // Two lines joined by Environment.NewLine, with {PersonName} and {InvoiceNumber}
            // stored as literal tokens.
            string bodyTemplate =
                "{PersonName} گرامی" + Environment.NewLine +
                "سفارش شما مربوط به فاکتور شماره {InvoiceNumber} آماده تحویل می‌باشد.";

            var templateInfo = new CommunicationTemplateInfo
            {
                IdCommunicationEvent = eventId,
                TemplateKey = "LaundryOrderReadySms",
                TemplateTitle = "پیامک آماده شدن سفارش خشکشویی",
                SubjectTemplate = string.Empty,
                BodyTemplate = footerBuilder.Build(bodyTemplate, connectionString),
                Description = "قالب پیش‌فرض پیامک آماده شدن کامل سفارش خشکشویی",
                ChannelKey = "SMS",
                IsSystem = false,
                IsActive = true,
                CreateUser = userName
            };

            templateDal.InsertTemplate(templateInfo, connectionString);
        }

        private void EnsureOrderReadyRule(string connectionString, string userName)
        {
            var seeds = new List<CommunicationRuleSeedInfo>
            {
                new CommunicationRuleSeedInfo
                {
                    EventKey = "Laundry.Order.Ready",
                    RuleTitle = "ارسال پیامک آماده شدن سفارش خشکشویی",
                    ChannelKey = "SMS",
                    TemplateKey = "LaundryOrderReadySms",
                    ProviderKey = "Kavenegar",
                    Priority = 2,
                    IsActive = true,
                    Description = "قانون پیش‌فرض ارسال پیامک پس از آماده شدن کامل سفارش خشکشویی"
                }
            };

            ruleSeeder.Seed(seeds, userName, connectionString);
        }

        private void EnsureDeliveryVerificationCodeEvent(string connectionString, string userName)
        {
            // Keyed by the delivery verification code event. It follows the same
            // insert-only-when-missing rule as the other events.
            var eventId = eventDal.GetEventIdByKey("Laundry.Delivery.VerificationCode", connectionString);
            if (eventId > 0)
            {
                return;
            }

            var eventInfo = new CommunicationEventInfo
            {
                EventKey = "Laundry.Delivery.VerificationCode",
                EventTitle = "ارسال کد تایید تحویل خشکشویی",
                Description = "این رویداد برای ارسال کد تایید تحویل سفارش خشکشویی اجرا می‌شود.",
                IsActive = true,
                CreateUser = userName
            };

            eventDal.InsertCommunicationEvent(eventInfo, connectionString);
        }

        private void EnsureDeliveryVerificationCodeTemplate(string connectionString, string userName)
        {
            var eventId = eventDal.GetEventIdByKey("Laundry.Delivery.VerificationCode", connectionString);
            var existingTemplateId = templateDal.GetTemplateIdByKey("LaundryDeliveryVerificationCodeSms", connectionString);
            if (existingTemplateId > 0)
            {
                return;
            }

            // A single line with no Environment.NewLine. Its only token is {VerificationCode},
            // which still passes through footerBuilder.Build below.
            string bodyTemplate =
                "مشتری گرامی کد تایید تحویل فاکتور شما {VerificationCode} می باشد";

            var templateInfo = new CommunicationTemplateInfo
            {
                IdCommunicationEvent = eventId,
                TemplateKey = "LaundryDeliveryVerificationCodeSms",
                TemplateTitle = "پیامک کد تایید تحویل خشکشویی",
                SubjectTemplate = string.Empty,
                BodyTemplate = footerBuilder.Build(bodyTemplate, connectionString),
                Description = "قالب پیش‌فرض ارسال کد تایید تحویل سفارش خشکشویی",
                ChannelKey = "SMS",
                IsSystem = false,
                IsActive = true,
                CreateUser = userName
            };

            templateDal.InsertTemplate(templateInfo, connectionString);
        }

        private void EnsureDeliveryVerificationCodeRule(string connectionString, string userName)
        {
            var seeds = new System.Collections.Generic.List<CommunicationRuleSeedInfo>
            {
                new CommunicationRuleSeedInfo
                {
                    EventKey = "Laundry.Delivery.VerificationCode",
                    RuleTitle = "ارسال کد تایید تحویل خشکشویی",
                    ChannelKey = "SMS",
                    TemplateKey = "LaundryDeliveryVerificationCodeSms",
                    ProviderKey = "Kavenegar",
                    Priority = 1,
                    IsActive = true,
                    Description = "قانون پیش‌فرض ارسال کد تایید تحویل سفارش خشکشویی"
                }
            };

            ruleSeeder.Seed(seeds, userName, connectionString);
        }

        private void EnsureUncollectedReminderEvent(string connectionString, string userName)
        {
            // Keyed by the uncollected-reminder event. Like the others, it is inserted only when
            // the lookup returns zero or less.
            var eventId = eventDal.GetEventIdByKey("Laundry.Order.UncollectedReminder", connectionString);
            if (eventId > 0)
            {
                return;
            }

            var eventInfo = new CommunicationEventInfo
            {
                EventKey = "Laundry.Order.UncollectedReminder",
                EventTitle = "یادآوری سفارش آماده تحویل خشکشویی",
                Description = "این رویداد برای یادآوری دوره‌ای سفارش‌های آماده‌ای که هنوز تحویل نشده‌اند اجرا می‌شود.",
                IsActive = true,
                CreateUser = userName
            };

            eventDal.InsertCommunicationEvent(eventInfo, connectionString);
        }

        private void EnsureUncollectedReminderTemplate(string connectionString, string userName)
        {
            var eventId = eventDal.GetEventIdByKey("Laundry.Order.UncollectedReminder", connectionString);
            var existingTemplateId = templateDal.GetTemplateIdByKey("LaundryUncollectedReminderSms", connectionString);
            if (existingTemplateId > 0)
            {
                return;
            }

            // Four lines joined by Environment.NewLine. {DaysAfterReady} appears only in this
            // template.
            string bodyTemplate =
                "{PersonName} گرامی" + Environment.NewLine +
                "فاکتور شماره {InvoiceNumber} آماده تحویل می‌باشد." + Environment.NewLine +
                "از تاریخ آماده شدن {DaysAfterReady} روز گذشته است." + Environment.NewLine +
                "لطفاً جهت دریافت سفارش خود مراجعه فرمایید.";

            var templateInfo = new CommunicationTemplateInfo
            {
                IdCommunicationEvent = eventId,
                TemplateKey = "LaundryUncollectedReminderSms",
                TemplateTitle = "یادآوری سفارش آماده تحویل",
                SubjectTemplate = string.Empty,
                BodyTemplate = footerBuilder.Build(bodyTemplate, connectionString),
                Description = "قالب پیش‌فرض یادآوری دوره‌ای سفارش آماده تحویل خشکشویی",
                ChannelKey = "SMS",
                IsSystem = false,
                IsActive = true,
                CreateUser = userName
            };

            templateDal.InsertTemplate(templateInfo, connectionString);
        }

        private void EnsureUncollectedReminderRule(string connectionString, string userName)
        {
            var seeds = new System.Collections.Generic.List<CommunicationRuleSeedInfo>
            {
                new CommunicationRuleSeedInfo
                {
                    EventKey = "Laundry.Order.UncollectedReminder",
                    RuleTitle = "ارسال یادآوری سفارش آماده تحویل خشکشویی",
                    ChannelKey = "SMS",
                    TemplateKey = "LaundryUncollectedReminderSms",
                    ProviderKey = "Kavenegar",
                    Priority = 3,
                    IsActive = false,
                    Description = "قانون پیش‌فرض ارسال دوره‌ای یادآوری سفارش‌های آماده و تحویل‌نشده"
                }
            };

            ruleSeeder.Seed(seeds, userName, connectionString);
        }
    }
}
