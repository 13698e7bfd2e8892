/*
 * Checks a proposed payment against an enrollment's financial summary before it is received. The
 * amount must be positive, a summary must exist, and the amount may not exceed the remaining
 * balance. The checks run in that order, and the first failure returns with Success false and a
 * message.
 */
using Peltavex.ViewModels.Financial;
using Peltavex.ViewModels.Financial.Payment;

namespace Peltavex.Business.Financial
{
    using Business.Financial.Payment;

    public class FinancialPaymentValidator
    {
        private readonly FinancialPaymentBLL _financialBLL =
            new FinancialPaymentBLL();

        public PaymentValidationResultVM ValidateReceive(
            long enrollmentId,
            decimal paymentAmount,
            string connectionString)
        {
            PaymentValidationResultVM result =
                new PaymentValidationResultVM();

            // Zero and negative amounts fail before the database is queried.
            if (paymentAmount <= 0)
            {
                result.Success = false;
                result.Message = "مبلغ پرداخت معتبر نیست.";
                return result;
            }

            FinancialSummaryVM summary =
                _financialBLL.GetFinancialSummary(
                    enrollmentId,
                    connectionString);

            if (summary == null)
            {
                result.Success = false;
                result.Message =
                    "اطلاعات مالی ثبت نام یافت نشد.";
                return result;
            }

            // Example: a payment of 500 against a remaining 300 fails, and the message shows 300
            // with n0 formatting, as a whole number with group separators; a payment equal to the
            // remainder passes.
            if (paymentAmount > summary.RemainingAmount)
            {
                result.Success = false;

                result.Message =
                    "مبلغ پرداخت از مانده ثبت نام بیشتر است." +
                    $"\n\nمانده قابل پرداخت : {summary.RemainingAmount:n0}";

                return result;
            }

            result.Success = true;

            return result;
        }
    }
}
