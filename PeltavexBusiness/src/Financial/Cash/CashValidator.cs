/*
 * Validates a cash receipt request and returns a CashResultVM instead of throwing. The first
 * failing check sets Success to false with a message, and only a request passing every check gets
 * Success true.
 */
using Peltavex.ViewModels.Financial.Cash;

namespace Peltavex.Business.Financial.Cash
{
    public class CashValidator
    {
        public CashResultVM ValidateReceive(CashReceiveVM vm)
        {
            CashResultVM result = new CashResultVM();

            // Checks run as null, amount, date, person, then user, and only the first failure is
            // reported; a zero amount with no date gives the amount message.
            if (vm == null)
            {
                result.Success = false;
                result.Message = "اطلاعات دریافت ارسال نشده است.";
                return result;
            }

            if (vm.Amount <= 0)
            {
                result.Success = false;
                result.Message = "مبلغ دریافت باید بیشتر از صفر باشد.";
                return result;
            }

            // TransactionDate is a string checked only for presence; its format is not checked
            // here.
            if (string.IsNullOrWhiteSpace(vm.TransactionDate))
            {
                result.Success = false;
                result.Message = "تاریخ دریافت مشخص نشده است.";
                return result;
            }

            // PersonId and UserId must both be 1 or more.
            if (vm.PersonId <= 0)
            {
                result.Success = false;
                result.Message = "شخص دریافت کننده مشخص نشده است.";
                return result;
            }

            if (vm.UserId <= 0)
            {
                result.Success = false;
                result.Message = "کاربر ثبت کننده مشخص نشده است.";
                return result;
            }

            result.Success = true;
            return result;
        }
    }
}
