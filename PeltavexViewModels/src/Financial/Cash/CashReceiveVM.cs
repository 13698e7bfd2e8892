/*
 * Carries one cash receipt: amount, date text, description, user, the referenced record and
 * person, center and payment method. Compared with BankReceiveVM it has no bank fields, and the
 * date is plain text.
 */
namespace Peltavex.ViewModels.Financial.Cash
{
    public class CashReceiveVM
    {
        public decimal Amount { get; set; }

        public string TransactionDate { get; set; }

        public string Description { get; set; }

        public int UserId { get; set; }

        public string UserName { get; set; }

        public long ReferenceId { get; set; }

        public string ReferenceTypeKey { get; set; }

        public int PersonId { get; set; }

        public string PersonName { get; set; }

        public int CenterId { get; set; }

        
        public string PaymentMethod { get; set; }
    }
}
