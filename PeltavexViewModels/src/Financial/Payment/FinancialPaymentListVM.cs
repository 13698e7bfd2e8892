/*
 * Holds one payment row with the same three fields as CashPaymentListVM.
 */
namespace Peltavex.ViewModels.Financial.Payment
{
    public class FinancialPaymentListVM
    {
        public string Date { get; set; }

        public decimal Amount { get; set; }

        public string PaymentMethod { get; set; }
    }
}
