/*
 * Handles cash receipts: it validates the request with CashValidator and passes it to CashBLL for
 * mapping and insertion only when validation succeeds, returning the validation result itself on
 * failure.
 */
using Peltavex.ViewModels.Financial.Cash;

namespace Peltavex.Business.Financial.Cash
{
    public class CashEngine
    {
        public CashResultVM Receive(
            CashReceiveVM vm,
            string connectionString)
        {
            CashValidator validator =
                new CashValidator();

            CashResultVM validation =
                validator.ValidateReceive(vm);

            // A failed check returns before any record is written.
            if (!validation.Success)
            {
                return validation;
            }

            CashBLL bll = new CashBLL();

            return bll.Receive(
                vm,
                connectionString);
        }

        public CashResultVM Delete(int cashId)
        {
            return new CashResultVM();
        }

        public CashResultVM Refund(int cashId)
        {
            return new CashResultVM();
        }
    }
}
