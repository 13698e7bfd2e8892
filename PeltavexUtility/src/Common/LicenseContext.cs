/*
 * Holds the process's license and feature values as static properties that only Initialize can
 * set. The first call that passes a non-zero softCode fixes all eight values, and any later call
 * returns without changing them.
 */
namespace Peltavex.Utility.Common
{
    public static class LicenseContext
    {
        public static string SoftwareName { get; private set; }
        public static int SoftwareCode { get; private set; }
        public static string SoftLicens { get; private set; }

        public static string StrTablet { get; private set; }
        public static string StrStand { get; private set; }
        public static string StrAccount { get; private set; }
        public static string StrOnline { get; private set; }
        public static string StrClub { get; private set; }

        public static void Initialize(
        string softName,
        int softCode,
        string softLicens,
        string strTablet,
        string strStand,
        string strAccount,
        string strOnline,
        string strClub)
        {
            // A SoftwareCode of 0 marks the values as not yet set, so a call that passes softCode
            // 0 leaves this guard open and a later call can overwrite every value.
            if (SoftwareCode != 0)
                return;

            SoftwareName = softName;
            SoftwareCode = softCode;
            SoftLicens = softLicens;

            StrTablet = strTablet;
            StrStand = strStand;
            StrAccount = strAccount;
            StrOnline = strOnline;
            StrClub = strClub;
        }
    }
}
