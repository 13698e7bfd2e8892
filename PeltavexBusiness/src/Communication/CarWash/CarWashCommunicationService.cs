/*
 * Publishes the car wash invoice-saved event. It builds a communication runtime from the
 * connection string and fills a request with the event key, the invoice id as a text reference and
 * the current time. It then adds the invoice fields to Data and returns the result of
 * CommunicationEngine.Publish. A null invoice throws ArgumentNullException before any runtime is
 * created.
 */
using System;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.ViewModels.Communication.CarWash;

namespace Peltavex.Business.Communication.CarWash
{
    public class CarWashCommunicationService
    {
        public CommunicationPublishResult PublishInvoiceSaved(
            CarWashInvoiceCommunicationInfo invoice,
            string connectionString)
        {
            if (invoice == null)
            {
                throw new ArgumentNullException("invoice");
            }

            var runtime = CommunicationRuntimeFactory.Create(connectionString);

            var request = new CommunicationPublishRequest
            {
                EventKey = "CarWash.Invoice.Saved",
                ReferenceTypeKey = "CarWashInvoice",
                ReferenceId = invoice.InvoiceId.ToString(),
                OccurredAt = DateTime.Now
            };

            request.Data["PersonName"] = invoice.PersonName;
            request.Data["PersonCode"] = invoice.PersonCode;
            request.Data["Mobile"] = invoice.Mobile;
            request.Data["InvoiceNumber"] = invoice.InvoiceNumber;
            // N0 formats the amount with group separators and no decimal digits in the current
            // culture, so 1234567 becomes "1,234,567" under en-US.
            request.Data["TotalAmount"] = invoice.TotalAmount.ToString("N0");
            request.Data["Items"] = invoice.Items;
            request.Data["VisitMessage"] = invoice.VisitMessage;

            return Peltavex.Framework.Communication.Engine.CommunicationEngine.Publish(
                runtime,
                request);
        }
    }
}
