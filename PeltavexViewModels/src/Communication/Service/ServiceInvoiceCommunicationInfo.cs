/*
 * Holds a service invoice number, customer details, mobile and decimal total for a message.
 */
namespace Peltavex.ViewModels.Communication.Service
{
    public class ServiceInvoiceCommunicationInfo
    {
        public int InvoiceId { get; set; }

        public string InvoiceNumber { get; set; }

        public string PersonName { get; set; }

        public string PersonCode { get; set; }

        public string Mobile { get; set; }

        public decimal TotalAmount { get; set; }
    }
}
