/*
 * Holds one attendance record that links a session to an enrollment, with its status, a note and
 * audit fields. A new instance starts as Present and active.
 */
using System;
using Peltavex.ViewModels.Academy.Enums;

namespace Peltavex.ViewModels.Academy
{
    public class AttendanceInfo
    {
        public long IdAttendance { get; set; }
        public int IdSession { get; set; }
        public long IdEnrollment { get; set; }

        /// <summary>
        /// An IdAttendance of 0, the default before one is set, makes this true. Any other value,
        /// even a negative one, makes it false.
        /// </summary>
        public bool IsNew => IdAttendance == 0;

        public AttendanceStatusType AttendanceStatus { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }

        public string UserNew { get; set; }
        public DateTime? DateNew { get; set; }

        public string UserEdit { get; set; }
        public DateTime? DateEdit { get; set; }

        public AttendanceInfo()
        {
            AttendanceStatus = AttendanceStatusType.Present;
            IsActive = true;
        }
    }
}
