/*
 * Describes one phone or contact entry of a person, tied to the person by PersonId, with a type,
 * number and primary flag. Two computed properties turn the type and the flag into display text.
 */
using Peltavex.ViewModels.Common.Enums;

namespace Peltavex.ViewModels.Person
{
    /// <summary>
    /// One phone or contact entry of a person.
    /// </summary>
    public class PersonPhoneInfo
    {
        public int Id { get; set; }

        public int PersonId { get; set; }

        public PhoneType PhoneType { get; set; }

        public string Number { get; set; }

        public bool IsPrimary { get; set; }

        // نمایش فارسی نوع
        public string PhoneTypeTitle
        {
            get
            {
                // Each of the six listed PhoneType values maps to a fixed label.
                switch (PhoneType)
                {
                    case PhoneType.Mobile:
                        return "موبایل";
                    case PhoneType.Phone:
                        return "تلفن";
                    case PhoneType.Fax:
                        return "فکس";
                    case PhoneType.WhatsApp:
                        return "واتساپ";
                    case PhoneType.Telegram:
                        return "تلگرام";
                    case PhoneType.Email:
                        return "ایمیل";
                    // Any other PhoneType value, such as one added to the enum later, shows an
                    // empty title.
                    default:
                        return "";
                }
            }
        }

        // علامت اصلی
        public string PrimaryMark
        {
            // Shows a check mark only when IsPrimary is true. Nothing here stops several entries
            // from being marked primary.
            get { return IsPrimary ? "✔" : ""; }
        }

        // توضیحات
        public string Description { get; set; }
    }
}
