/*
 * Publishes the salon invoice-saved event. It rejects a null invoice, references the invoice id
 * under SalonInvoice, copies person and invoice fields into Data, and hands the request to
 * CommunicationEngine.Publish through a runtime built from the connection string.
 */
using Peltavex.Framework.Communication.Core;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.Framework.Communication.Engine;
using Peltavex.ViewModels.Communication.Salon;
using System;

namespace Peltavex.Business.Communication.Salon
{
    public class SalonCommunicationService
    {
        public CommunicationPublishResult PublishInvoiceSaved(SalonInvoiceCommunicationInfo invoice, string connectionString)
        {
            if (invoice == null)
            {
                throw new ArgumentNullException("invoice");
            }

            CommunicationRuntime runtime = CommunicationRuntimeFactory.Create(connectionString);

            CommunicationPublishRequest request = new CommunicationPublishRequest
            {
                EventKey = "Salon.Invoice.Saved",
                ReferenceTypeKey = "SalonInvoice",
                ReferenceId = invoice.InvoiceId.ToString(),
                OccurredAt = DateTime.Now
            };

            request.Data["PersonName"] = invoice.PersonName;
            request.Data["PersonCode"] = invoice.PersonCode;
            request.Data["Mobile"] = invoice.Mobile;
            request.Data["InvoiceNumber"] = invoice.InvoiceNumber;
            // "N0" gives group separators and no decimals in the current culture, so 2500.4
            // becomes "2,500" under en-US.
            request.Data["TotalAmount"] = invoice.TotalAmount.ToString("N0");

            return CommunicationEngine.Publish(runtime, request);
        }
    }
}
