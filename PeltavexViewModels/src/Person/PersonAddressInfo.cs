/*
 * Describes one address of a person, split into province, county, city, region and area, with a
 * postal code and a primary flag.
 */
namespace Peltavex.ViewModels.Person
{
    public class PersonAddressInfo
    {
        public int Id { get; set; }

        public string Address { get; set; }

        public string PostalCode { get; set; }

        public string Province { get; set; }

        public string County { get; set; }

        public string City { get; set; }

        public string Region { get; set; }

        public string Area { get; set; }

        public bool IsPrimary { get; set; }

        // ---------------- محاسباتی ----------------

        public string PrimaryMark
        {
            // Shows a check mark for the primary address and an empty string otherwise, so a grid
            // can show the flag as text.
            get { return IsPrimary ? "✔" : ""; }
        }

        public string Description { get; set; }
    }
}
