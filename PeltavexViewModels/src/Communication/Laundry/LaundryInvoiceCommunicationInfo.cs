/*
 * Holds laundry invoice details for a message to the customer. RemainingAmount, DeliveryDate and
 * ItemCount are strings, so they are already text when they reach a template. InvoiceId is a long.
 */
namespace Peltavex.ViewModels.Communication.Laundry
{
    public class LaundryInvoiceCommunicationInfo
    {
        public long InvoiceId { get; set; }

        public string InvoiceNumber { get; set; }

        public string PersonName { get; set; }

        public string PersonCode { get; set; }

        public string Mobile { get; set; }
        
        public string RemainingAmount { get; set; }

        public string DeliveryDate { get; set; }

        public string ItemCount{ get; set; }
        public string Items { get; set; }
    }
}
