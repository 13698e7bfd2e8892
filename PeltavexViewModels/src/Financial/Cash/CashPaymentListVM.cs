/*
 * Holds one cash payment row: date text, amount and payment method.
 */
namespace Peltavex.ViewModels.Financial.Cash
{
    public class CashPaymentListVM
    {
        public string Date { get; set; }

        public decimal Amount { get; set; }

        public string PaymentMethod { get; set; }
    }
}
