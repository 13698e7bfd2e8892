/*
 * Reports a bank operation's outcome and the resulting financial id.
 */
namespace Peltavex.ViewModels.Financial.Bank
{
    public class BankResultVM
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public long FinancialId { get; set; }
    }
}
