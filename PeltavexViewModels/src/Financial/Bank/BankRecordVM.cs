/*
 * Carries one bank transaction as a record to store. It has the receipt fields plus
 * FinancialTypeKey, and holds both AccountId and AccountCode as separate ints; nothing here keeps
 * the two in step. TransactionDate is text, so no date check happens in this type.
 */
namespace Peltavex.ViewModels.Financial.Bank
{
    public class BankRecordVM
    {
        public decimal Amount { get; set; }

        public string TransactionDate { get; set; }

        public string Description { get; set; }

        public int UserId { get; set; }

        public string UserName { get; set; }

        public long ReferenceId { get; set; }

        public string ReferenceTypeKey { get; set; }

        public string FinancialTypeKey { get; set; }

        public int PersonId { get; set; }

        public string PersonName { get; set; }

        public int CenterId { get; set; }

        public int AccountId { get; set; }

        public string BankName { get; set; }

        public string CardNumber { get; set; }

        public string TrackingNumber { get; set; }

        public string PaymentType { get; set; }

        public string AccountNumber { get; set; }

        public int AccountCode { get; set; }
    }
}
