/*
 * Carries one cash transaction as a record to store. It adds FinancialTypeKey and TransactionType
 * to the receipt fields and names its date Date rather than TransactionDate, so mapping from
 * CashReceiveVM must rename that field.
 */
namespace Peltavex.ViewModels.Financial.Cash
{
    public class CashRecordVM
    {
        public string FinancialTypeKey { get; set; }

        public long ReferenceId { get; set; }

        public string ReferenceTypeKey { get; set; }

        public decimal Amount { get; set; }

        public string Date { get; set; }

        public string Description { get; set; }

        public int UserId { get; set; }

        public string UserName { get; set; }

        public int PersonId { get; set; }

        public string PersonName { get; set; }

        public int CenterId { get; set; }

        public string PaymentMethod { get; set; }

        public string TransactionType { get; set; }
    }
}
