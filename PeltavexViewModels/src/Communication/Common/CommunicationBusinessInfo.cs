/*
 * The business's own details for communication: its name, the manager's name, national code and
 * email, its phones and emails, website, and economic, registration, national and tax identifiers.
 * It also holds the address, province, county, city and postal code, all as text.
 */
namespace Peltavex.ViewModels.Communication.Common
{
    public class CommunicationBusinessInfo
    {
        public string Name { get; set; }
        public string ManagerName { get; set; }
        public string ManagerNationalCode { get; set; }
        public string ManagerEmail { get; set; }
        public string Mobile { get; set; }
        public string Phone { get; set; }
        public string EconomicCode { get; set; }
        public string CompanyEmail { get; set; }
        public string NationalId { get; set; }
        public string Website { get; set; }
        public string RegistrationCode { get; set; }
        public string Address { get; set; }
        public string Province { get; set; }
        public string County { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string TaxCode { get; set; }
    }
}
