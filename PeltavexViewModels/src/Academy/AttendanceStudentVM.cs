/*
 * Presents one student's attendance row for a session, adding the person's name, mobile and a
 * display title for the status. New rows default to Present.
 */
using Peltavex.ViewModels.Academy.Enums;

namespace Peltavex.ViewModels.Academy
{
    public class AttendanceStudentVM
    {
        public long IdAttendance { get; set; }
        public int IdSession { get; set; }
        public long IdEnrollment { get; set; }
        public int IdPerson { get; set; }

        public string PersonName { get; set; }
        public string Mobile { get; set; }

        public AttendanceStatusType AttendanceStatus { get; set; }
        public string Description { get; set; }

        public string AttendanceStatusTitle
        {
            get
            {
                // Each of the four defined statuses maps to a fixed display title. Any other
                // value, such as 0, which the byte enum leaves undefined, yields an empty string.
                switch (AttendanceStatus)
                {
                    case AttendanceStatusType.Present: return "حاضر";
                    case AttendanceStatusType.Absent: return "غایب";
                    case AttendanceStatusType.Late: return "با تأخیر";
                    case AttendanceStatusType.ExcusedAbsent: return "غیبت موجه";
                    default: return "";
                }
            }
        }

        /// <summary>
        /// This needs a positive id, so both 0 and a negative id count as unsaved.
        /// </summary>
        public bool IsSaved => IdAttendance > 0;

        public AttendanceStudentVM()
        {
            AttendanceStatus = AttendanceStatusType.Present;
        }
    }
}
