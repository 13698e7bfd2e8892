/*
 * Publishes the enrollment-created event for one enrollment. It checks the enrollment, loads the
 * enrolled person's record for contact details and builds a fresh communication runtime. It then
 * fills the request's data bag with recipient, enrollment and class fields and hands the request
 * to CommunicationEngine.Publish. Class, teacher, term and date values arrive from the caller as
 * plain strings and are not looked up here.
 */
using System;
using Peltavex.Framework.Communication.Core;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.Framework.Communication.Engine;
using Peltavex.ViewModels.Academy;

namespace Peltavex.Business.Communication
{
    public class EnrollmentCommunicationService
    {
        public CommunicationPublishResult PublishEnrollmentCreated(
    EnrollmentInfo enrollment,
    string className,
    string teacherName,
    string termName,
    string startDate,
    string endDate,
    int sessionCount,
    string connectionString)
        {
            if (enrollment == null)
                throw new ArgumentNullException("enrollment");

            // Ids of zero or below are rejected before any lookup, so an enrollment without a
            // stored id cannot be published.
            if (enrollment.IdEnrollment <= 0)
                throw new InvalidOperationException("شناسه ثبت\u200Cنام معتبر نیست.");

            Peltavex.Business.Person.PersonBLL personBLL =
                new Peltavex.Business.Person.PersonBLL();

            Peltavex.ViewModels.Person.PersonInfo person =
                personBLL.GetPerson(
                    enrollment.IdPerson,
                    connectionString);

            if (person == null)
                throw new InvalidOperationException("اطلاعات هنرجو یافت نشد.");

            // A blank mobile stops publishing with InvalidOperationException. Email below is
            // always empty, so the mobile is the only contact supplied.
            if (string.IsNullOrWhiteSpace(person.MainMobile))
                throw new InvalidOperationException("شماره موبایل هنرجو مشخص نشده است.");

            CommunicationRuntime runtime =
                CommunicationRuntimeFactory.Create(connectionString);

            CommunicationPublishRequest request =
                new CommunicationPublishRequest
                {
                    EventKey = "Academy.Enrollment.Created",
                    ReferenceTypeKey = "Enrollment",
                    ReferenceId = enrollment.IdEnrollment.ToString(),
                    OccurredAt = DateTime.Now
                };

            // These four keys describe the recipient; the keys after them carry enrollment and
            // class values.
            request.Data["RecipientId"] = person.Id;
            request.Data["DisplayName"] = person.Name;
            request.Data["Mobile"] = person.MainMobile;
            request.Data["Email"] = string.Empty;

            request.Data["PersonName"] = person.Name;
            request.Data["PersonCode"] = person.Code;
            request.Data["Number"] = enrollment.IdEnrollment;
            request.Data["Date"] = enrollment.RegisterDate;
            request.Data["Amount"] = enrollment.FinalAmount;
            request.Data["Description"] = enrollment.Description ?? string.Empty;

            // Null strings become empty so each key is always present; for example, a null
            // termName stores an empty TermName.
            request.Data["ClassName"] = className ?? string.Empty;
            request.Data["TeacherName"] = teacherName ?? string.Empty;
            request.Data["TermName"] = termName ?? string.Empty;
            request.Data["StartDate"] = startDate ?? string.Empty;
            request.Data["EndDate"] = endDate ?? string.Empty;
            request.Data["SessionCount"] = sessionCount;

            return CommunicationEngine.Publish(runtime, request);
        }
    }
}
