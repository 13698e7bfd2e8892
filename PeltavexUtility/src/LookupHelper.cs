/*
 * Builds lookup lists that pair an id with a display title for phone kinds and address kinds. The
 * ids are cast from the PhoneType and AddressType enum values, so they follow those enums'
 * numbering, while the titles are fixed Persian text written in the code.
 */
using Peltavex.ViewModels.Common;
using Peltavex.ViewModels.Common.Enums;
using System.Collections.Generic;

namespace Peltavex.Utility
{
    public static class LookupHelper
    {
        public static List<LookupItem> GetPhoneTypes()
        {
            // A new list is built on each call, so a caller may change it without affecting other
            // callers.
            return new List<LookupItem>
            {
                new LookupItem { Id = (int)PhoneType.Mobile, Title = "موبایل" },
                new LookupItem { Id = (int)PhoneType.Phone, Title = "تلفن" },
                new LookupItem { Id = (int)PhoneType.Fax, Title = "فکس" },
                new LookupItem { Id = (int)PhoneType.WhatsApp, Title = "واتساپ" },
                new LookupItem { Id = (int)PhoneType.Telegram, Title = "تلگرام" },
                new LookupItem { Id = (int)PhoneType.Email, Title = "ایمیل" }

            };
        }

        public static List<LookupItem> GetAddressTypes()
        {
            return new List<LookupItem>
            {
                new LookupItem { Id = (int)AddressType.Home, Title = "منزل" },
                new LookupItem { Id = (int)AddressType.Work, Title = "محل کار" },
                new LookupItem { Id = (int)AddressType.Branch, Title = "شعبه" },
                new LookupItem { Id = (int)AddressType.Warehouse, Title = "انبار" },
                new LookupItem { Id = (int)AddressType.Other, Title = "سایر" }
            };
        }
    }

}
