/*
 * Copies a cash receive request field by field into a record for storage, fixing the financial
 * type key to "Cash" and the transaction type to a constant label, and renaming TransactionDate to
 * Date.
 */
using Peltavex.ViewModels.Financial.Cash;

namespace Peltavex.Business.Financial.Cash
{
    public class CashMapper
    {
        public CashRecordVM Map(
            CashReceiveVM vm)
        {
            // There is no null check, so a null vm throws when its first property is read.
            return new CashRecordVM
            {
                FinancialTypeKey = "Cash",

                ReferenceId = vm.ReferenceId,

                ReferenceTypeKey =
                    vm.ReferenceTypeKey,

                Amount = vm.Amount,

                Date = vm.TransactionDate,

                Description =
                    vm.Description,

                UserId = vm.UserId,

                UserName = vm.UserName,

                PersonId = vm.PersonId,

                PersonName = vm.PersonName,

                CenterId = vm.CenterId,

                PaymentMethod =
                    vm.PaymentMethod,

                TransactionType = "واریز"
            };
        }
    }
}
