/*
 * Describes one row in an advertising recipient list: the person, if any, the mobile number, where
 * the row came from, and whether it is ticked. PersonId is nullable, so a row can exist without a
 * linked person.
 */
using Peltavex.ViewModels.Common.Enums;

namespace Peltavex.ViewModels.Communication
{
    public class AdvertisingRecipientInfo
    {
        public int RowNumber { get; set; }

        public int? PersonId { get; set; }

        public string PersonCode { get; set; }

        public string PersonName { get; set; }

        public string Mobile { get; set; }

        public string SourceKey { get; set; }

        /// <summary>
        /// Matches SourceKey exactly and case-sensitively against Manual, Excel or Persons.
        /// </summary>
        public string SourceTitle
        {
            get
            {
                switch (SourceKey)
                {
                    case "Manual":
                        return "ورود دستی";

                    case "Excel":
                        return "فایل اکسل";

                    case "Persons":
                        return "اشخاص";

                    // Null and any other key end up here and give an empty title.
                    default:
                        return string.Empty;
                }
            }
        }

        public bool IsSelected { get; set; }
    }
}
