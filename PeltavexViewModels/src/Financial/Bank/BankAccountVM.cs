/*
 * Describes a bank account with its bank, type, number, closed flag and POS details.
 */
namespace Peltavex.ViewModels.Financial.Bank
{
    public class BankAccountVM
    {
        public int CodeHesab { get; set; }
        public int CodeBank { get; set; }
        public string BankName { get; set; }
        public string NoeHesab { get; set; }
        public string ShomareHesab { get; set; }
        public bool HesabMasdod { get; set; }
        public bool HasPOS { get; set; }
        public string PosName { get; set; }

        /// <summary>
        /// Builds the list text from three fields; for example bank X, number 123 and type T give
        /// "X - 123 (T)". A null field shows as empty.
        /// </summary>
        public string DisplayName => $"{BankName} - {ShomareHesab} ({NoeHesab})";
    }
}
