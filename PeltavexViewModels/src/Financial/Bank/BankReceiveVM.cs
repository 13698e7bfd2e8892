/*
 * Carries one bank receipt: amount, date text, description, user, the referenced record and
 * person, center, and bank details such as card, tracking number and payment type. PosReceiveVM
 * reuses it unchanged. Unlike BankRecordVM, it has no FinancialTypeKey or AccountId.
 */
namespace Peltavex.ViewModels.Financial.Bank
{
    public class BankReceiveVM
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

        public int AccountCode { get; set; }

        public string BankName { get; set; }

        public string CardNumber { get; set; }

        public string TrackingNumber { get; set; }

        public string PaymentType { get; set; }

        public string AccountNumber { get; set; }
    }
}
