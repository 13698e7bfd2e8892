/*
 * Holds one class's data as plain settable properties with no logic of their own, so any checks on
 * capacity, fees or dates fall to the code that fills or reads an instance.
 */
using System;

namespace Peltavex.ViewModels.Academy
{
    /// <summary>
    /// Class definition including term, teacher, capacity and base tuition; start and end dates are
    /// kept as strings.
    /// </summary>
    public class ClassInfo
    {
        public int IdClass { get; set; }
        public int IdTerm { get; set; }
        public string TermName { get; set; }

        public string ClassCode { get; set; }
        public string ClassName { get; set; }
        /// <summary>
        /// Nullable, so a class can exist without an assigned teacher.
        /// </summary>
        public int? IdTeacher { get; set; }
        public string TeacherName { get; set; }

        public int Capacity { get; set; }
        public int TotalSessions { get; set; }
        public decimal TuitionFee { get; set; }

        /// <summary>
        /// No date format is enforced here.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        public bool IsActive { get; set; }

        public string Description { get; set; }

        public string UserNew { get; set; }
        public string UserEdit { get; set; }
        /// <summary>
        /// Both timestamps are nullable, so they may be unset.
        /// </summary>
        public DateTime? DateNew { get; set; }
        public DateTime? DateEdit { get; set; }
    }
}
