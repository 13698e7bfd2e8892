/*
 * Links a person to a salesman with a primary flag and a commission percent that has no range
 * check.
 */
namespace Peltavex.ViewModels.Person
{
    public class PersonSalesmanInfo
    {
        public int Id { get; set; }

        public int SalesmanId { get; set; }

        public bool IsPrimary { get; set; }

        public decimal CommissionPercent { get; set; }

        public string Description { get; set; }
    }
}
