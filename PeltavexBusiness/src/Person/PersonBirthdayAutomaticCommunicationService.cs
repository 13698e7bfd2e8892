/*
 * Sends birthday messages at most once per person per year. It loads the people whose birthday
 * matches the given Persian date, skips any that CommunicationAutomationExecutionBLL will not
 * allow, publishes through PersonCommunicationService, and records an execution only when messages
 * were queued. The return value is the total number of queued messages, not the number of people.
 */
using Peltavex.Business.Communication;
using Peltavex.Business.Communication.Automation;
using Peltavex.DataLayer.Communication;
using Peltavex.ViewModels.Person;
using System;

namespace Peltavex.Business.Person
{
    public class PersonBirthdayAutomaticCommunicationService
    {
        private const string AutomationKey = "Person.Birthday";
        private const string ReferenceTypeKey = "Person";

        private readonly PersonBirthdayDAL birthdayDal;
        private readonly CommunicationAutomationExecutionBLL executionBLL;
        private readonly PersonCommunicationService communicationService;

        public PersonBirthdayAutomaticCommunicationService()
        {
            birthdayDal = new PersonBirthdayDAL();
            executionBLL = new CommunicationAutomationExecutionBLL();
            communicationService = new PersonCommunicationService();
        }

        public int Process(
            string todayPersian,
            string userName,
            string connectionString)
        {
            // A blank date returns 0 before any database call.
            if (string.IsNullOrWhiteSpace(todayPersian))
                return 0;

            var todayBirthdays =
                birthdayDal.GetTodayBirthdays(
                    todayPersian,
                    connectionString);

            var publishedMessages = 0;

            foreach (PersonInfo person in todayBirthdays)
            {
                // The first four characters are taken as the year, so todayPersian needs at least
                // four characters or Substring throws.
                var year = todayPersian.Substring(0, 4);

                // Example: person 42 with a date starting YYYY gives the key "42-YYYY", so the
                // same person gets a new key each year.
                var referenceKey =
                    person.Id + "-" + year;
                var today = DateTime.Today;

                // Passes the fixed automation and reference type keys, today's system date and 365
                // along with the per-person key.
                if (!executionBLL.CanExecute(
                    AutomationKey,
                    ReferenceTypeKey,
                    referenceKey,
                    today,
                    365,
                    connectionString))
                {
                    continue;
                }

                var result =
                    communicationService.PublishBirthday(
                        person,
                        connectionString);

                // A failed publish, or one that queued nothing, writes no execution record, so
                // nothing marks the person as handled.
                if (result.IsSuccess &&
                    result.QueuedMessageCount > 0)
                {
                    executionBLL.RegisterExecution(
                        AutomationKey,
                        ReferenceTypeKey,
                        referenceKey,
                        userName,
                        connectionString);

                    publishedMessages +=
                        result.QueuedMessageCount;
                }
            }

            return publishedMessages;
        }
    }

}
