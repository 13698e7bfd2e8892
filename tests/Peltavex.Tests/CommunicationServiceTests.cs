/*
 * Installs the default communication set for a business type, publishes that business's messages
 * through its service class, runs the queue processor and compares the texts the test gateway
 * received. Installed prepares each environment with a company name and telephone, which the
 * installed templates append as Footer. Delivered then checks that each publish queued one
 * message, that every text went to Mobile and that no placeholder is left. The last test covers
 * refusals: a missing mobile either queues nothing or throws, depending on the call, and the queue
 * stays empty.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Peltavex.Business.Communication;
using Peltavex.Business.Communication.Carpet;
using Peltavex.Business.Communication.CarWash;
using Peltavex.Business.Communication.Courier;
using Peltavex.Business.Communication.Installers;
using Peltavex.Business.Communication.Laundry;
using Peltavex.Business.Communication.Restaurant;
using Peltavex.Business.Communication.Salon;
using Peltavex.Business.Communication.Service;
using Peltavex.Business.Person;
using Peltavex.Framework.Communication.Catalog;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.ViewModels.Academy;
using Peltavex.ViewModels.Communication;
using Peltavex.ViewModels.Communication.Carpet;
using Peltavex.ViewModels.Communication.CarWash;
using Peltavex.ViewModels.Communication.Courier;
using Peltavex.ViewModels.Communication.Laundry;
using Peltavex.ViewModels.Communication.Restaurant;
using Peltavex.ViewModels.Communication.Salon;
using Peltavex.ViewModels.Communication.Service;
using Peltavex.ViewModels.Person;
using Xunit;

namespace Peltavex.Tests
{
    // Jobs 14 and 15: default installers and the business messages, each read back from the gateway.
    public class CommunicationServiceTests
    {
        /// <summary>
        /// Holds the company name and telephone inserted by Installed, followed by a fixed last
        /// line, as the installed templates end with them. Expected texts use \n line breaks only.
        /// </summary>
        private const string Footer = "خشکشویی پاک\n02155550000\nلغو11";
        private const string Mobile = "09121234567";

        private static SmsTestEnvironment Installed(string softName)
        {
            var env = new SmsTestEnvironment();
            // The installer's templates take the footer's name and telephone from this row, so the
            // row must exist before Install runs.
            env.Db.Execute("INSERT INTO CompanyBaseInfo (txtName, txtTel) VALUES (N'خشکشویی پاک', N'02155550000')");
            new CommunicationDefaultInstaller().Install(env.Cs, "admin", softName);
            return env;
        }

        /// <summary>
        /// Processes the queue and returns the texts the gateway received, in order; every placeholder
        /// must have been filled.
        /// </summary>
        private static string[] Delivered(SmsTestEnvironment env, params CommunicationPublishResult[] results)
        {
            // A publish that queued nothing fails here, before the processor runs. A switched-off
            // rule or a missing recipient therefore shows up as a count mismatch.
            Assert.All(results, r => Assert.Equal(1, r.QueuedMessageCount));
            // Sends up to 20 pending items, more than any test queues. The tests rely on the
            // Outbox order matching the order of results.
            new CommunicationProcessorBLL().ProcessPending(20, env.Cs);
            // Carriage-return line breaks are folded to \n, so expected texts can be written with
            // \n alone.
            string[] texts = env.Gateway.Outbox.Select(x => x.Text.Replace("\r\n", "\n")).ToArray();
            Assert.Equal(results.Length, texts.Length);
            Assert.All(env.Gateway.Outbox, x => Assert.Equal(Mobile, x.Receptor));
            // A leftover brace means a placeholder was not replaced.
            Assert.All(texts, t => Assert.DoesNotContain("{", t));
            return texts;
        }

        /// <summary>
        /// Each row pairs a business name with one event key from its set and the number of events,
        /// templates and rules in that set. The padded, lower-case " carpet " still expects the
        /// carpet set, and "Other" expects only the general set of 4.
        /// </summary>
        [Theory]
        [InlineData("KHOSH", "Laundry.Delivery.VerificationCode", 9)]
        [InlineData(" carpet ", "Carpet.Pickup.Assigned", 8)]
        [InlineData("KARVASH", "CarWash.Invoice.Saved", 5)]
        [InlineData("ARAYESH", "Salon.Invoice.Saved", 5)]
        [InlineData("RES", "Restaurant.Delivery.Assigned", 6)]
        [InlineData("PAYK", "Courier.Invoice.Saved", 5)]
        [InlineData("KHADAMAT", "Service.Invoice.Saved", 5)]
        [InlineData("Other", "General.ManualAdvertising", 4)]
        public void InstallerCreatesTheBusinessSetOnce(string softName, string eventKey, int count)
        {
            using (var env = Installed(softName))
            {
                // A second Install on the same database must add nothing, so the counts below must
                // equal those of a single install.
                new CommunicationDefaultInstaller().Install(env.Cs, "admin", softName);

                Assert.Equal(count, new CommunicationEventBLL().GetCommunicationEvents(env.Cs).Rows.Count);
                Assert.Equal(count, new CommunicationTemplateBLL().GetTemplates(env.Cs).Rows.Count);
                Assert.Equal(count, new CommunicationRuleBLL().GetCommunicationRules(env.Cs).Rows.Count);
                // Resolve must find at least one rule for the event, which shows the set's rules
                // are linked to their event.
                Assert.NotEmpty(new CommunicationRuleResolver().Resolve(eventKey, env.Cs));

                var templates = new CommunicationTemplateBLL();
                // Every set, the general one included, has the welcome template PersonCreatedSms.
                // It ends with the PersonCode placeholder, a zero-width non-joiner inside the
                // Persian word, and Footer.
                string welcome = templates.GetTemplate(templates.GetTemplateIdByKey("PersonCreatedSms", env.Cs), env.Cs).BodyTemplate;
                Assert.EndsWith("{PersonCode} می\u200Cباشد.\n" + Footer, welcome.Replace("\r\n", "\n"));
            }
        }

        [Fact]
        public void LaundryMessagesReachTheGateway()
        {
            using (var env = Installed("KHOSH"))
            {
                // The reminder's rule is installed switched off; the caller switches it on.
                new CommunicationRuleBLL().SetRuleActiveByEventKey("Laundry.Order.UncollectedReminder", true, env.Cs);
                var service = new LaundryCommunicationService();
                // Four publishes give four texts in call order. If the reminder rule were still
                // off, its QueuedMessageCount would be 0 and Delivered would fail.
                string[] texts = Delivered(env,
                    service.PublishInvoiceSaved(new LaundryInvoiceCommunicationInfo
                    {
                        InvoiceId = 7, InvoiceNumber = "L-7", PersonName = "مریم", Mobile = Mobile,
                        RemainingAmount = "120,000", DeliveryDate = "1405/09/30", ItemCount = "2", Items = "کت، شلوار"
                    }, env.Cs),
                    service.PublishOrderReady(7, "L-7", "مریم", Mobile, env.Cs),
                    service.PublishDeliveryVerificationCode(Mobile, "4821", env.Cs),
                    service.PublishUncollectedReminder(7, "L-7", "مریم", Mobile, "1405/09/20", 4, env.Cs));

                // Amounts and date pass through exactly as the strings given, and ItemCount does
                // not appear in the installed invoice text.
                Assert.Equal("مریم گرامی\nفاکتور شماره L-7 ثبت/بروزرسانی شد.\nمبلغ مانده: 120,000\nتاریخ تحویل: 1405/09/30\nکت، شلوار\n" + Footer, texts[0]);
                Assert.Contains("L-7", texts[1]);
                Assert.Contains("4821", texts[2]);
                // The day count of 4 passed to the reminder appears in its third line.
                Assert.StartsWith("مریم گرامی\nفاکتور شماره L-7 آماده تحویل می‌باشد.\nاز تاریخ آماده شدن 4 روز گذشته است.", texts[3]);
            }
        }

        [Fact]
        public void CarpetInvoiceReachesTheGateway()
        {
            using (var env = Installed("CARPET"))
            {
                // Here TotalAmount and RemainingAmount are numbers, and the text shows them with
                // thousands separators: 1250000 becomes 1,250,000.
                string text = Delivered(env, new CarpetCommunicationService().PublishInvoiceSaved(new CarpetInvoiceCommunicationInfo
                {
                    InvoiceId = 3, InvoiceNumber = "C-3", PersonName = "رضا", Mobile = Mobile, TotalAmount = 1250000, RemainingAmount = 250000, DeliveryDate = "1405/10/01"
                }, env.Cs))[0];

                Assert.Equal("رضا گرامی\nفاکتور شماره C-3 ثبت/بروزرسانی شد.\nمبلغ فاکتور: 1,250,000\nمبلغ مانده: 250,000\nتاریخ تحویل: 1405/10/01\n" + Footer, text);
            }
        }

        [Fact]
        public void CarpetReservationAndPickupReachTheirRecipients()
        {
            using (var env = Installed("CARPET"))
            {
                var service = new CarpetReservationCommunicationService();
                // ProviderMobile equals Mobile only because Delivered expects every text to reach
                // that number. The pickup message is addressed to the provider by name.
                var reservation = new CarpetReservationCommunicationInfo
                {
                    ReservationId = 5, ReservationCode = "R-5", PersonName = "رضا", CustomerMobile = Mobile, Address = "خیابان آزادی",
                    ReservationDate = "1405/10/02", ReservationTime = "16:30", ProviderName = "آقای کریمی", ProviderMobile = Mobile
                };
                string[] texts = Delivered(env, service.PublishReservationCreated(reservation, env.Cs), service.PublishPickupAssigned(reservation, env.Cs));

                // The customer's reservation text has no address line; the address appears only in
                // the provider's pickup text.
                Assert.Equal("رضا گرامی\nرزرو شما با کد R-5 ثبت شد.\nتاریخ: 1405/10/02\nساعت: 16:30\n" + Footer, texts[0]);
                Assert.StartsWith("آقای کریمی گرامی\n", texts[1]);
                Assert.Contains("آدرس: خیابان آزادی", texts[1]);
            }
        }

        [Fact]
        public void CarWashInvoiceReachesTheGateway()
        {
            using (var env = Installed("KARVASH"))
            {
                string text = Delivered(env, new CarWashCommunicationService().PublishInvoiceSaved(new CarWashInvoiceCommunicationInfo
                {
                    InvoiceId = 4, InvoiceNumber = "W-4", PersonName = "سارا", Mobile = Mobile, TotalAmount = 300000, Items = "روشویی", VisitMessage = "مراجعه 4 از 5"
                }, env.Cs))[0];

                // VisitMessage and Items each get their own line after the amount, in that order.
                Assert.Equal("سارا گرامی\nفاکتور شماره W-4 ثبت شد.\nمبلغ فاکتور: 300,000\nمراجعه 4 از 5\nروشویی\n" + Footer, text);
            }
        }

        [Fact]
        public void CourierInvoiceReachesTheGateway()
        {
            using (var env = Installed("PAYK"))
            {
                string text = Delivered(env, new CourierCommunicationService().PublishInvoiceSaved(new CourierInvoiceCommunicationInfo
                {
                    InvoiceId = 8, InvoiceNumber = "P-8", PersonName = "علی", Mobile = Mobile, TotalAmount = 90000, CourierName = "حسین", RouteName = "ونک - تجریش"
                }, env.Cs))[0];

                Assert.StartsWith("علی گرامی\nفاکتور شماره P-8 برای شما ثبت گردید.\nپیک: حسین\nمسیر: ونک - تجریش\nمبلغ: 90,000", text);
            }
        }

        [Fact]
        public void RestaurantInvoiceAndDeliveryReachTheGateway()
        {
            using (var env = Installed("RES"))
            {
                var service = new RestaurantCommunicationService();
                string[] texts = Delivered(env,
                    service.PublishInvoiceSaved(new RestaurantInvoiceCommunicationInfo { InvoiceId = 9, InvoiceNumber = "F-9", PersonName = "نگار", Mobile = Mobile, TotalAmount = 450000, Items = "پیتزا" }, env.Cs),
                    service.PublishDeliveryAssigned(new RestaurantDeliveryCommunicationInfo { InvoiceId = 9, InvoiceNumber = "F-9", PersonName = "نگار", Mobile = Mobile, DeliveryName = "امید", TotalAmount = 450000 }, env.Cs));

                Assert.StartsWith("نگار گرامی\nفاکتور شماره F-9 برای شما ثبت گردید.\nمبلغ فاکتور: 450,000\nپیتزا", texts[0]);
                Assert.StartsWith("نگار گرامی\nسفارش شما به پیک امید تحویل گردید.\nشماره فاکتور: F-9", texts[1]);
            }
        }

        [Fact]
        public void SalonInvoiceReachesTheGateway()
        {
            using (var env = Installed("ARAYESH"))
            {
                string text = Delivered(env, new SalonCommunicationService().PublishInvoiceSaved(new SalonInvoiceCommunicationInfo
                {
                    InvoiceId = 2, InvoiceNumber = "S-2", PersonName = "لیلا", Mobile = Mobile, TotalAmount = 800000
                }, env.Cs))[0];

                Assert.StartsWith("لیلا گرامی\nفاکتور شماره S-2 برای شما ثبت گردید.\nمبلغ فاکتور: 800,000\nبا تشکر", text);
            }
        }

        [Fact]
        public void ServiceInvoiceReachesTheGateway()
        {
            using (var env = Installed("KHADAMAT"))
            {
                string text = Delivered(env, new ServiceCommunicationService().PublishInvoiceSaved(new ServiceInvoiceCommunicationInfo
                {
                    InvoiceId = 6, InvoiceNumber = "K-6", PersonName = "بهرام", Mobile = Mobile, TotalAmount = 150000
                }, env.Cs))[0];

                // Only the invoice number and the formatted amount are checked for the service
                // business.
                Assert.Contains("K-6", text);
                Assert.Contains("150,000", text);
            }
        }

        [Fact]
        public void AdvertisingGoesThroughTheChosenProviderAndSender()
        {
            using (var env = Installed("Other"))
            {
                var recipient = new AdvertisingRecipientInfo { PersonName = "مریم", Mobile = Mobile };
                // The caller chooses provider and sender. The body is trimmed before sending, so
                // the padded text arrives without its outer spaces.
                string text = Delivered(env, new AdvertisingCommunicationService().PublishManualAdvertising(recipient, " حراج پاییزه ", "Kavenegar", "2000", env.Cs))[0];

                Assert.Equal("حراج پاییزه", text);
                // The provider key and sender number reach the gateway exactly as passed.
                Assert.Equal(("Kavenegar", "2000"), (env.Gateway.Outbox[0].Provider, env.Gateway.Outbox[0].Sender));
            }
        }

        [Fact]
        public void CustomerClubBonusReachesTheGateway()
        {
            using (var env = Installed("Other"))
            {
                // The third argument, 850000, is the usable credit and the fourth, 150000, is the
                // added bonus. The template states the bonus first.
                string text = Delivered(env, new CustomerClubCommunicationService().PublishBonusCreated("مریم", Mobile, 850000, 150000, "Club", "12", env.Cs))[0];

                Assert.StartsWith("مریم گرامی\nمبلغ 150,000 به اعتبار باشگاه مشتریان شما اضافه شد.\nاعتبار قابل استفاده شما: 850,000", text);

                // The installed template uses only the variables offered for its event.
                var templates = new CommunicationTemplateBLL();
                string body = templates.GetTemplate(templates.GetTemplateIdByKey("CustomerClubBonusCreatedSms", env.Cs), env.Cs).BodyTemplate;
                var offered = CommunicationVariableResolver.GetByEvent("CustomerClub.BonusCreated").Select(v => v.Key).ToList();
                // Each {Name} placeholder in the installed body must be one of the variable keys
                // the resolver offers for CustomerClub.BonusCreated.
                Assert.All(Regex.Matches(body, @"\{(\w+)\}").Select(m => m.Groups[1].Value), key => Assert.Contains(key, offered));
            }
        }

        [Fact]
        public void PersonCreatedWelcomesTheSavedPerson()
        {
            using (var env = Installed("Other"))
            {
                // Code 1041 fills the welcome template's PersonCode placeholder.
                var person = new PersonInfo { Id = 1, Code = "1041", Name = "مریم", MainMobile = Mobile };
                string text = Delivered(env, new PersonCommunicationService().PublishPersonCreated(person, env.Cs))[0];

                Assert.Equal("سلام مریم، به مجموعه ما خوش آمدید. کد اشتراک شما 1041 می\u200Cباشد.\n" + Footer, text);
            }
        }

        [Fact]
        public void EnrollmentMessageUsesTheStudentAndClass()
        {
            using (var env = Installed("Other"))
            {
                // The general set has no enrolment event, so the test registers one with its own
                // template and provider.
                env.AddEvent("Academy.Enrollment.Created", "{PersonName} عزیز، ثبت نام شما در کلاس {ClassName} با مدرس {TeacherName} انجام شد.", "Kavenegar");
                // EnrollmentInfo carries only IdPerson, so the student is saved first. The service
                // takes the name and mobile from that person.
                new PersonBLL().Save(new PersonInfo { Code = "1", Name = "سارا", MainMobile = Mobile, DateEshterak = "1405/01/01" }, true, env.Cs);
                var enrollment = new EnrollmentInfo { IdEnrollment = 3, IdPerson = 1, RegisterDate = "1405/09/23", FinalAmount = 2000000 };

                // The term, both dates and 12 are passed, but the custom template uses only the
                // student, class and teacher.
                string text = Delivered(env, new EnrollmentCommunicationService().PublishEnrollmentCreated(enrollment, "پایتون", "مهندس رضایی", "پاییز", "1405/10/01", "1405/12/01", 12, env.Cs))[0];

                Assert.Equal("سارا عزیز، ثبت نام شما در کلاس پایتون با مدرس مهندس رضایی انجام شد.", text);
            }
        }

        [Fact]
        public void ServicesRefuseAPersonWithoutAMobile()
        {
            using (var env = Installed("KHOSH"))
            {
                var noMobile = new PersonInfo { Id = 1, Name = "بی‌شماره" };

                // A null mobile for an order-ready notice queues nothing and returns 0 rather than
                // throwing.
                Assert.Equal(0, new LaundryCommunicationService().PublishOrderReady(1, "L-1", "بی‌شماره", null, env.Cs).QueuedMessageCount);
                // A blank recipient for a verification code throws ArgumentException, as does a
                // birthday for a person with no MainMobile.
                Assert.Throws<ArgumentException>(() => new LaundryCommunicationService().PublishDeliveryVerificationCode(" ", "1", env.Cs));
                Assert.Throws<ArgumentException>(() => new PersonCommunicationService().PublishBirthday(noMobile, env.Cs));
                // Advertising with an empty recipient throws InvalidOperationException, and so
                // does an enrolment whose saved person has no mobile.
                Assert.Throws<InvalidOperationException>(() => new AdvertisingCommunicationService().PublishManualAdvertising(new AdvertisingRecipientInfo(), "متن", "HiroSms", null, env.Cs));
                new PersonBLL().Save(new PersonInfo { Code = "1", Name = "بی‌شماره", DateEshterak = "1405/01/01" }, true, env.Cs);
                Assert.Throws<InvalidOperationException>(() => new EnrollmentCommunicationService().PublishEnrollmentCreated(
                    new EnrollmentInfo { IdEnrollment = 1, IdPerson = 1 }, null, null, null, null, null, 0, env.Cs));
                // None of the refused calls left a row in the queue.
                Assert.Empty(new CommunicationQueueBLL().GetRecentItems(10, env.Cs));
            }
        }
    }
}
