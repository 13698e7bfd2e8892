/*
 * Reuses every BankReceiveVM member for POS receipts and adds no members.
 */
namespace Peltavex.ViewModels.Financial.Bank
{
    public class PosReceiveVM : BankReceiveVM
    {
    }
}
