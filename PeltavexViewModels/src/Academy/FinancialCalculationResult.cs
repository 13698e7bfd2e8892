/*
 * Summary totals of a financial calculation. No relation among the four values is enforced here.
 */
namespace Peltavex.ViewModels.Academy
{
    public class FinancialCalculationResult
    {
        public decimal BaseAmount { get; set; }
        public decimal TotalIncrease { get; set; }
        public decimal TotalDecrease { get; set; }
        public decimal FinalAmount { get; set; }
    }
}
