/*
 * Caches the business type from HardwareLockReader; until Initialize runs, CurrentBusiness stays
 * 0, which matches no member.
 */
using Peltavex.Utility.Security;

namespace Peltavex.Utility.Business
{
   public static class BusinessContext
    {
        public static BusinessType CurrentBusiness { get; private set; }

        public static void Initialize()
        {
            CurrentBusiness = HardwareLockReader.GetBusinessType();
        }
    }
}
