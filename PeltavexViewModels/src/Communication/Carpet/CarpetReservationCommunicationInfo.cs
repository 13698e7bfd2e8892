/*
 * Carpet reservation data for communication: the reservation code, the customer's name, code,
 * mobile and address, the date and time as text, a note, and the provider's name and mobile.
 */
namespace Peltavex.ViewModels.Communication.Carpet
{
    public class CarpetReservationCommunicationInfo
    {
        public int ReservationId { get; set; }

        public string ReservationCode { get; set; }

        public string PersonName { get; set; }

        public string PersonCode { get; set; }

        public string CustomerMobile { get; set; }

        public string Address { get; set; }

        public string ReservationDate { get; set; }

        public string ReservationTime { get; set; }

        public string Description { get; set; }

        public string ProviderName { get; set; }

        public string ProviderMobile { get; set; }
    }
}
