/*
 * Courier invoice data for communication: the number, the customer's name, code and mobile, the
 * total, and the courier and route names.
 */
namespace Peltavex.ViewModels.Communication.Courier
{
    public class CourierInvoiceCommunicationInfo
    {
        public int InvoiceId { get; set; }

        public string InvoiceNumber { get; set; }

        public string PersonName { get; set; }

        public string PersonCode { get; set; }

        public string Mobile { get; set; }

        public decimal TotalAmount { get; set; }

        public string CourierName { get; set; }

        public string RouteName { get; set; }
    }
}
