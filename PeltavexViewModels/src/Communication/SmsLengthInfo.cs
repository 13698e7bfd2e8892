/*
 * Carries what SmsLengthCalculator.Calculate works out: the length, the part count, the encoding
 * flag and the two limits it used.
 */
namespace Peltavex.ViewModels.Communication
{
    public class SmsLengthInfo
    {
        public int CharacterCount { get; set; }

        public int PartCount { get; set; }

        public bool IsUnicode { get; set; }

        public int SinglePartLimit { get; set; }

        public int MultiPartLimit { get; set; }
    }
}
