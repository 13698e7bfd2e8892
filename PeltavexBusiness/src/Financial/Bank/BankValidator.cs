/*
 * Checks a bank receipt before it is stored: the amount must be positive and a destination account
 * code must be chosen. The first failure is reported as a result rather than thrown.
 */
using Peltavex.ViewModels.Financial.Bank;

namespace Peltavex.Business.Financial.Bank
{
    public class BankValidator
    {
        public BankResultVM Validate(
            BankReceiveVM vm)
        {
            // Amount is checked before AccountCode, so a request failing both reports the amount
            // message.
            if (vm.Amount <= 0)
            {
                return new BankResultVM
                {
                    Success = false,
                    Message = "مبلغ پرداخت صحیح نیست."
                };
            }

            if (vm.AccountCode <= 0)
            {
                return new BankResultVM
                {
                    Success = false,
                    Message = "حساب مقصد انتخاب نشده است."
                };
            }

            return new BankResultVM
            {
                Success = true
            };
        }
    }
}
