/*
 * Fixed key strings for the cash, bank, check and wallet financial types.
 */
namespace Peltavex.ViewModels.Financial.Common
{
    public static class FinancialTypeKeys
    {
        public const string Cash = "Cash";
        public const string Bank = "Bank";
        public const string Check = "Check";
        public const string Wallet = "Wallet";
    }
}
