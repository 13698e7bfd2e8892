/*
 * Reports a cash operation's outcome with an error code, an untyped Data payload, and both CashId
 * and FinancialId.
 */
namespace Peltavex.ViewModels.Financial.Cash
{
    public class CashResultVM
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public int CashId { get; set; }

        public string ErrorCode { get; set; }
 
        public object Data { get; set; }

        public long FinancialId { get; set; }
    }
}
