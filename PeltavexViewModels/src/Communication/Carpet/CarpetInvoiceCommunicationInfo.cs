/*
 * Carpet invoice data for communication: the number, the customer's name, code and mobile, the
 * total and remaining amounts, the delivery date as text, the item count and the items as text.
 */
namespace Peltavex.ViewModels.Communication.Carpet
{
    public class CarpetInvoiceCommunicationInfo
    {
        public int InvoiceId { get; set; }

        public string InvoiceNumber { get; set; }

        public string PersonName { get; set; }

        public string PersonCode { get; set; }

        public string Mobile { get; set; }

        public decimal TotalAmount { get; set; }

        public decimal RemainingAmount { get; set; }

        public string DeliveryDate { get; set; }

        public int ItemCount { get; set; }

        public string Items { get; set; }
    }
}
