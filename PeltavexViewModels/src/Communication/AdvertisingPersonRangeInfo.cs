/*
 * Holds a range of person codes from MinCode to MaxCode and the number of persons in it.
 */
namespace Peltavex.ViewModels.Communication
{
    public class AdvertisingPersonRangeInfo
    {
        public int MinCode { get; set; }

        public int MaxCode { get; set; }

        public int PersonCount { get; set; }
    }
}
