/*
 * Holds restaurant invoice details, the total as a decimal and an Items text for a customer
 * message.
 */
namespace Peltavex.ViewModels.Communication.Restaurant
{
    public class RestaurantInvoiceCommunicationInfo
    {
        public int InvoiceId { get; set; }

        public string InvoiceNumber { get; set; }

        public string PersonName { get; set; }

        public string PersonCode { get; set; }

        public string Mobile { get; set; }

        public decimal TotalAmount { get; set; }

        public string Items { get; set; }
    }
}
