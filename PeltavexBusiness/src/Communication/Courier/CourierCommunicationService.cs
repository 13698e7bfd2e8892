/*
 * Publishes the courier invoice-saved event. After a null check, it creates a runtime from the
 * connection string and builds a request keyed Courier.Invoice.Saved, with the reference type
 * CourierInvoice and the invoice id as text. It adds the customer, invoice, courier and route
 * fields to Data and returns the result of CommunicationEngine.Publish.
 */
using System;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.ViewModels.Communication.Courier;

namespace Peltavex.Business.Communication.Courier
{
    public class CourierCommunicationService
    {
        public CommunicationPublishResult PublishInvoiceSaved(
            CourierInvoiceCommunicationInfo invoice,
            string connectionString)
        {
            if (invoice == null)
            {
                throw new ArgumentNullException("invoice");
            }

            var runtime = CommunicationRuntimeFactory.Create(connectionString);

            var request = new CommunicationPublishRequest
            {
                EventKey = "Courier.Invoice.Saved",
                ReferenceTypeKey = "CourierInvoice",
                ReferenceId = invoice.InvoiceId.ToString(),
                OccurredAt = DateTime.Now
            };

            request.Data["PersonName"] = invoice.PersonName;
            request.Data["PersonCode"] = invoice.PersonCode;
            request.Data["Mobile"] = invoice.Mobile;
            request.Data["InvoiceNumber"] = invoice.InvoiceNumber;
            // The total is sent as N0 text, a whole number with group separators such as
            // "250,000"; the other fields go in as they are.
            request.Data["TotalAmount"] = invoice.TotalAmount.ToString("N0");
            request.Data["CourierName"] = invoice.CourierName;
            request.Data["RouteName"] = invoice.RouteName;

            return Peltavex.Framework.Communication.Engine.CommunicationEngine.Publish(
                runtime,
                request);
        }
    }
}
