/*
 * Pairs an IdVariz with its NoeVariz text for lists.
 */
namespace Peltavex.ViewModels.Financial.Bank
{
    public class NoeVarizVM
    {
        public int IdVariz { get; set; }

        public string NoeVariz { get; set; }
    }
}
