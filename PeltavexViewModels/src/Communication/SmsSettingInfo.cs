/*
 * Holds SMS settings as one flat record. The Chk flags are nullable booleans, so a stored null is
 * a third state beside true and false, and readers must decide how to treat it. Most flags have a
 * matching Desc text beside them.
 */
namespace Peltavex.ViewModels.Communication
{
    public class SmsSettingInfo
    {
        public int IdSmsSet { get; set; }

        public bool? ChkSmsOn { get; set; }

        public bool? ChkSmsFactor { get; set; }

        public bool? ChkSmsEshterak { get; set; }

        public bool? ChkItemFactor { get; set; }

        public bool? ChkCurFactor { get; set; }

        public bool? ChkNameRes { get; set; }

        public string TimeAs { get; set; }

        public string TimeTa { get; set; }

        public bool? ChkSmsPeyk { get; set; }

        public string DescPeyk { get; set; }

        public bool? ChkSmsTavalod { get; set; }

        public string DescTavalod { get; set; }

        public bool? ChkThanks { get; set; }

        public string DescThanks { get; set; }

        public bool? ChkDelFactor { get; set; }

        public bool? ChkEdit { get; set; }

        public bool? ChkSumForosh { get; set; }

        public bool? ChkYadavari { get; set; }

        /// <summary>
        /// DayYadavari is nullable and belongs with ChkYadavari and DescYadavari.
        /// </summary>
        public int? DayYadavari { get; set; }

        public string DescYadavari { get; set; }

        public string ShivehErsal { get; set; }

        public string DescEshterak { get; set; }

        public string Ravesh { get; set; }
    }
}
