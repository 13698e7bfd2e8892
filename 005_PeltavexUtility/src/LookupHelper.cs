using Peltavex.ViewModels.Common;
using System.Collections.Generic;

namespace Peltavex.Utility
{
    /// <summary>
    /// Fixed choice lists whose Ids are the stored values, so existing Ids must not be renumbered.
    /// </summary>
    public static class LookupHelper
    {
        /// <summary>
        /// Phone kinds with Ids 1 to 6, where 6 holds an email address.
        /// </summary>
        public static List<LookupItem> GetPhoneTypes()
        {
            return new List<LookupItem>
            {
                new LookupItem { Id = 1, Title = "موبایل" },
                new LookupItem { Id = 2, Title = "تلفن" },
                new LookupItem { Id = 3, Title = "فکس" },
                new LookupItem { Id = 4, Title = "واتساپ" },
                new LookupItem { Id = 5, Title = "تلگرام" },
                new LookupItem { Id = 6, Title = "ایمیل" }

            };
        }

        /// <summary>
        /// Address kinds with Ids 1 to 5, where 5 is the catch-all kind.
        /// </summary>
        public static List<LookupItem> GetAddressTypes()
        {
            return new List<LookupItem>
            {
                new LookupItem { Id = 1, Title = "منزل" },
                new LookupItem { Id = 2, Title = "محل کار" },
                new LookupItem { Id = 3, Title = "شعبه" },
                new LookupItem { Id = 4, Title = "انبار" },
                new LookupItem { Id = 5, Title = "سایر" }
            };
        }
    }

}
