/*
 * Publishes person events: one when a person is created and one for a birthday. Each path builds a
 * new communication runtime, fills a publish request keyed to the person's id and passes it to
 * CommunicationEngine.Publish. The two paths differ in event key, in the data keys they fill and
 * in their checks.
 */
using System;
using Peltavex.Framework.Communication.Core;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.Framework.Communication.Engine;
using Peltavex.ViewModels.Person;

namespace Peltavex.Business.Communication
{
    public class PersonCommunicationService
    {
        /// <summary>
        /// Unlike PublishBirthday, this method does not check the mobile; the Mobile key gets
        /// whatever MainMobile holds, including null.
        /// </summary>
        public CommunicationPublishResult PublishPersonCreated(
            PersonInfo person,
            string connectionString)
        {
            if (person == null)
            {
                throw new ArgumentNullException("person");
            }

            CommunicationRuntime runtime =
                CommunicationRuntimeFactory.Create(connectionString);

            CommunicationPublishRequest request =
                new CommunicationPublishRequest
                {
                    EventKey = "Person.Created",
                    ReferenceTypeKey = "Person",
                    ReferenceId = person.Id.ToString(),
                    OccurredAt = DateTime.Now
                };

            // Email is set to an empty string, so the mobile number is the only contact passed.
            request.Data["RecipientId"] = person.Id;
            request.Data["DisplayName"] = person.Name;
            request.Data["PersonName"] = person.Name;
            request.Data["PersonCode"] = person.Code;
            request.Data["Mobile"] = person.MainMobile;
            request.Data["Email"] = string.Empty;

            return CommunicationEngine.Publish(runtime, request);
        }
        /// <summary>
        /// رویداد پیام تبریک تولد شخص را برای رکورد جاری منتشر می‌کند.
        /// </summary>
        /// <param name="person">اطلاعات شخص</param>
        /// <param name="connectionString">رشته اتصال به دیتابیس</param>
        /// <returns>نتیجه ثبت پیام در صف ارسال</returns>
        public CommunicationPublishResult PublishBirthday(
            PersonInfo person,
            string connectionString)
        {
            if (person == null)
            {
                throw new ArgumentNullException("person");
            }

            // A blank or missing mobile throws ArgumentException naming the person parameter,
            // before the runtime is built.
            if (string.IsNullOrWhiteSpace(person.MainMobile))
            {
                throw new ArgumentException(
                    "شماره موبایل شخص مشخص نشده است.",
                    "person");
            }

            CommunicationRuntime runtime =
                CommunicationRuntimeFactory.Create(connectionString);

            // Each call stamps the current local time and uses the person's id as reference, so
            // repeated calls for one person give requests that differ only in OccurredAt.
            CommunicationPublishRequest request =
                new CommunicationPublishRequest
                {
                    EventKey = "Person.Birthday",
                    ReferenceTypeKey = "Person",
                    ReferenceId = person.Id.ToString(),
                    OccurredAt = DateTime.Now
                };

            // This path sets no Email or PersonCode key, and BirthDate is passed in the form
            // PersonInfo holds it.
            request.Data["RecipientId"] = person.Id;
            request.Data["DisplayName"] = person.Name;
            request.Data["PersonName"] = person.Name;
            request.Data["Mobile"] = person.MainMobile;
            request.Data["BirthDate"] = person.BirthDate;

            return CommunicationEngine.Publish(runtime, request);
        }
    }
}
