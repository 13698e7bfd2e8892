/*
 * Holds invoice totals and an installment count. RemainingAmount is stored, not computed from the
 * other two.
 */
namespace Peltavex.ViewModels.Financial.Payment
{
    public class FinancialSummaryVM
    {
        public decimal TotalAmount { get; set; }

        public decimal PaidAmount { get; set; }

        public decimal RemainingAmount { get; set; }

        public int InstallmentCount { get; set; }
    }
}
