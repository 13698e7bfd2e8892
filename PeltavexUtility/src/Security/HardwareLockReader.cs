/*
 * Supplies BusinessContext's business type; GetBusinessType returns BusinessType.Restaurant on
 * every call, reading no input.
 */
using Peltavex.Utility.Business;

namespace Peltavex.Utility.Security
{ 
        public static class HardwareLockReader
        {
            public static BusinessType GetBusinessType()
            {
                return BusinessType.Restaurant;
            }
        }
    }
