/*
 * Car wash invoice data for communication: the number, the customer's name, code and mobile, the
 * total, the items as text and a visit message.
 */
namespace Peltavex.ViewModels.Communication.CarWash
{
    public class CarWashInvoiceCommunicationInfo
    {
        public int InvoiceId { get; set; }
        public string InvoiceNumber { get; set; }
        public string PersonName { get; set; }
        public string PersonCode { get; set; }
        public string Mobile { get; set; }
        public decimal TotalAmount { get; set; }
        public string Items { get; set; }
        public string VisitMessage { get; set; }
    }
}
