/*
 * A class row for management lists, with its capacity and enrollment count.
 */
namespace Peltavex.ViewModels.Academy
{
    public class ClassManagementListVM
    {
        public int IdClass { get; set; }
        public string ClassName { get; set; }
        public string TeacherName { get; set; }

        public int Capacity { get; set; }
        public int EnrollmentCount { get; set; }

        /// <summary>
        /// The result is not clamped: a capacity of 20 with 23 enrollments gives -3.
        /// </summary>
        public int RemainingCapacity => Capacity - EnrollmentCount;
    }
}
