/*
 * Holds restaurant delivery invoice details, the delivery person's name and the total for a
 * customer message.
 */
namespace Peltavex.ViewModels.Communication.Restaurant
{
    public class RestaurantDeliveryCommunicationInfo
    {
        public int InvoiceId { get; set; }

        public string InvoiceNumber { get; set; }

        public string PersonName { get; set; }

        public string PersonCode { get; set; }

        public string Mobile { get; set; }

        public string DeliveryName { get; set; }

        public decimal TotalAmount { get; set; }
    }
}
