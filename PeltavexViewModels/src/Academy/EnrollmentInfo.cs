/*
 * An enrollment of a person in a class, with the date kept as text, base and final amounts, an
 * active flag and audit fields.
 */
using System;

namespace Peltavex.ViewModels.Academy
{
    public class EnrollmentInfo
    {
        public long IdEnrollment { get; set; }
        public int IdClass { get; set; }
        public int IdPerson { get; set; }

        public string RegisterDate { get; set; }
        public decimal BaseAmount { get; set; }
        public decimal FinalAmount { get; set; }
        public string Description { get; set; }
        public bool IsActive { get; set; }

        public string UserNew { get; set; }
        public DateTime? DateNew { get; set; }
        public string UserEdit { get; set; }
        public DateTime? DateEdit { get; set; }

        /// <summary>
        /// Display names of the related person, class, term and teacher, held next to the ids
        /// above.
        /// </summary>
        public string PersonName { get; set; }
        public string ClassName { get; set; }
        public string TermName { get; set; }
        public string TeacherName { get; set; }
    }
}
