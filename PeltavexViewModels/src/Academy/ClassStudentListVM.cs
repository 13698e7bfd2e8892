/*
 * One enrolled student in a class list, with ids, name, mobile and final amount.
 */
namespace Peltavex.ViewModels.Academy
{
    public class ClassStudentListVM
    {
        public long IdEnrollment { get; set; }
        public int IdPerson { get; set; }

        public string PersonName { get; set; }
        public string Mobile { get; set; }

        public decimal FinalAmount { get; set; }
    }
}
