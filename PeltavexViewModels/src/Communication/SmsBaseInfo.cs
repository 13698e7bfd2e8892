/*
 * Holds login and panel details for an SMS account: user name, password, panel numbers and
 * address, and an API key, all as strings.
 */
namespace Peltavex.ViewModels.Communication
{
    public class SmsBaseInfo
    {
        public string UserName { get; set; }

        public string Password { get; set; }

        public string NumberPanel { get; set; }

        public string AddressPanel { get; set; }
        public string NumberKhadamati { get; set; }

        public string ApiKey { get; set; }
    }
}
