/*
 * Tests the scheduled messaging automations and the older SMS panel settings against a test
 * database. The birthday and uncollected-order services only queue messages. A later
 * ProcessPending call sends the queue through the test gateway, and the assertions read the
 * gateway's Outbox. Running a service a second time on the same input must queue nothing. The
 * panel test saves SmsBaseInfo and SmsSettingInfo directly and reads them back, with no gateway
 * involved.
 */
using System;
using System.Linq;
using Peltavex.Business.Communication;
using Peltavex.Business.Communication.Installers;
using Peltavex.Business.Communication.Laundry;
using Peltavex.Business.Person;
using Peltavex.ViewModels.Communication;
using Peltavex.ViewModels.Person;
using Xunit;

namespace Peltavex.Tests
{
    // Jobs 16 and 17: automations with their run records, and the legacy SMS panel.
    public class CommunicationAutomationTests
    {
        [Fact]
        public void BirthdayRunSendsOncePerPersonBornToday()
        {
            using (var env = new SmsTestEnvironment())
            {
                // Installs the default messaging data before any service runs. The last argument
                // differs between tests: "Other" here, "KHOSH" in the reminder test.
                new CommunicationDefaultInstaller().Install(env.Cs, "admin", "Other");
                var persons = new PersonBLL();
                // Persons 1 and 2 share month and day 09/23 with the run date but have different
                // birth years. Person 3 is one day later, so only the first two should be picked.
                persons.Save(new PersonInfo { Code = "1", Name = "مریم", MainMobile = "09120000001", BirthDate = "1370/09/23", DateEshterak = "1405/01/01" }, true, env.Cs);
                persons.Save(new PersonInfo { Code = "2", Name = "رضا", MainMobile = "09120000002", BirthDate = "1380/09/23", DateEshterak = "1405/01/01" }, true, env.Cs);
                persons.Save(new PersonInfo { Code = "3", Name = "سارا", MainMobile = "09120000003", BirthDate = "1380/09/24", DateEshterak = "1405/01/01" }, true, env.Cs);

                var birthday = new PersonBirthdayAutomaticCommunicationService();
                // The run date uses the same slash format as BirthDate, and the year is ignored:
                // both 1370/09/23 and 1380/09/23 match 1405/09/23.
                Assert.Equal(2, birthday.Process("1405/09/23", "admin", env.Cs));
                // A second run for the same date must return 0, so no person is queued twice.
                Assert.Equal(0, birthday.Process("1405/09/23", "admin", env.Cs));
                // Process only queues messages; the Outbox assertions below depend on this call
                // sending the pending items.
                new CommunicationProcessorBLL().ProcessPending(10, env.Cs);

                Assert.Equal(new[] { "09120000001", "09120000002" }, env.Gateway.Outbox.Select(x => x.Receptor).OrderBy(x => x));
                // The greeting begins with the person's Name. StartsWith leaves room for any text
                // the template adds after it.
                Assert.StartsWith("مریم عزیز، تولدتان مبارک.", env.Gateway.Outbox.Single(x => x.Receptor == "09120000001").Text);
            }
        }

        [Fact]
        public void UncollectedReminderPicksOnlyOldUncollectedInvoicesOnce()
        {
            using (var env = new SmsTestEnvironment())
            {
                new CommunicationDefaultInstaller().Install(env.Cs, "admin", "KHOSH");
                // The reminder rule is switched on by its event key after the defaults are
                // installed, before the service runs.
                new CommunicationRuleBLL().SetRuleActiveByEventKey("Laundry.Order.UncollectedReminder", true, env.Cs);
                // Inserts a ready invoice (FlagAmadeh = 1) whose ready time is daysAgo days before
                // now, with chkTahvil and FlagDel taken from collected and deleted.
                Action<string, int, int, int> factor = (number, daysAgo, collected, deleted) => env.Db.Execute(
                    "INSERT INTO Laundry_Factor (FactorNumber, CustomerName, CustomerMobile, DateTimeAmadeh, FlagDel, FlagAmadeh, chkTahvil) " +
                    "VALUES (@Number, N'مریم', '09121234567', @Ready, @Deleted, 1, @Collected)",
                    ("@Number", number), ("@Ready", DateTime.Now.AddDays(-daysAgo)), ("@Deleted", deleted), ("@Collected", collected));
                // Four cases: L-1 is five days old and open, L-2 is only one day old, L-3 is
                // collected and L-4 is deleted.
                factor("L-1", 5, 0, 0);
                factor("L-2", 1, 0, 0);
                factor("L-3", 5, 1, 0);
                factor("L-4", 5, 0, 1);

                var reminder = new LaundryAutomaticCommunicationService();
                // With 3 as the threshold, only L-1 qualifies. The repeat call returns 0 because
                // L-1 has already had its reminder.
                Assert.Equal(1, reminder.Process(3, "admin", env.Cs));
                Assert.Equal(0, reminder.Process(3, "admin", env.Cs));
                new CommunicationProcessorBLL().ProcessPending(10, env.Cs);

                // Assert.Single proves exactly one SMS went out, and its text names invoice L-1.
                Assert.Contains("فاکتور شماره L-1 آماده تحویل می‌باشد.", Assert.Single(env.Gateway.Outbox).Text);
            }
        }

        [Fact]
        public void SmsPanelAndSwitchesAreSavedAndReadBack()
        {
            using (var db = new TestDatabase())
            {
                var panel = new SmsBaseBLL();
                panel.SaveSmsBase(new SmsBaseInfo { UserName = "u1", Password = "p1", NumberPanel = "3000" }, db.ConnectionString);
                // Saving a second time changes what GetSmsBase returns: the read gives u2, p2 and
                // the new ApiKey, not the first values.
                panel.SaveSmsBase(new SmsBaseInfo { UserName = "u2", Password = "p2", NumberPanel = "3000", ApiKey = "k" }, db.ConnectionString);
                SmsBaseInfo stored = panel.GetSmsBase(db.ConnectionString);
                Assert.Equal(("u2", "p2", "k"), (stored.UserName, stored.Password, stored.ApiKey));

                var switches = new SmsSettingBLL();
                // The current switches are read first and only four fields are changed, so
                // SaveSmsSetting receives every other field as it was read.
                SmsSettingInfo setting = switches.GetSmsSetting(db.ConnectionString);
                setting.ChkSmsOn = true;
                setting.ChkYadavari = true;
                setting.DayYadavari = 3;
                setting.DescYadavari = "یادآوری";
                switches.SaveSmsSetting(setting, db.ConnectionString);

                SmsSettingInfo read = switches.GetSmsSetting(db.ConnectionString);
                Assert.Equal((true, true, 3, "یادآوری"), (read.ChkSmsOn.Value, read.ChkYadavari.Value, read.DayYadavari.Value, read.DescYadavari));
                // A switch the test never set reads back as null, not false.
                Assert.Null(read.ChkThanks);
            }
        }
    }
}
