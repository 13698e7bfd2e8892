/*
 * Maps a bank receipt onto a new record in one object initializer, only reading the receipt and
 * doing no lookups or checks on the way.
 */
using Peltavex.ViewModels.Financial.Bank;

namespace Peltavex.Business.Financial.Bank
{
    /// <summary>
    /// Turns a receipt into a stored record and tags it with financial type "Bank".
    /// </summary>
    internal class BankMapper
    {
        /// <summary>
        /// A null argument makes the first property read throw NullReferenceException.
        /// </summary>
        public BankRecordVM Map(BankReceiveVM vm)
        {
            // Every field except FinancialTypeKey is copied under the same name, so a field added
            // to both view models is only carried over once it is listed here.
            return new BankRecordVM
            {
                Amount = vm.Amount,
                TransactionDate = vm.TransactionDate,
                Description = vm.Description,

                UserId = vm.UserId,
                UserName = vm.UserName,

                ReferenceId = vm.ReferenceId,
                ReferenceTypeKey = vm.ReferenceTypeKey,

                FinancialTypeKey = "Bank",

                PersonId = vm.PersonId,
                PersonName = vm.PersonName,

                CenterId = vm.CenterId,

                AccountNumber = vm.AccountNumber,
                AccountCode = vm.AccountCode,
                BankName = vm.BankName,

                CardNumber = vm.CardNumber,
                TrackingNumber = vm.TrackingNumber,

                PaymentType = vm.PaymentType
            };
        }
    }
}
