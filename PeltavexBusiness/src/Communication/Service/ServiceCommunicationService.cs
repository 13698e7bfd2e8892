/*
 * Publishes the service invoice-saved event. It rejects a null invoice, references the invoice id
 * under ServiceInvoice, copies person and invoice fields into Data, and publishes through a
 * runtime created from the connection string.
 */
using Peltavex.Framework.Communication.Core;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.Framework.Communication.Engine;
using Peltavex.ViewModels.Communication.Service;
using System;

namespace Peltavex.Business.Communication.Service
{
    public class ServiceCommunicationService
    {
        public CommunicationPublishResult PublishInvoiceSaved(ServiceInvoiceCommunicationInfo invoice, string connectionString)
        {
            if (invoice == null)
            {
                throw new ArgumentNullException("invoice");
            }

            CommunicationRuntime runtime = CommunicationRuntimeFactory.Create(connectionString);

            CommunicationPublishRequest request = new CommunicationPublishRequest
            {
                EventKey = "Service.Invoice.Saved",
                ReferenceTypeKey = "ServiceInvoice",
                ReferenceId = invoice.InvoiceId.ToString(),
                OccurredAt = DateTime.Now
            };

            request.Data["PersonName"] = invoice.PersonName;
            request.Data["PersonCode"] = invoice.PersonCode;
            request.Data["Mobile"] = invoice.Mobile;
            request.Data["InvoiceNumber"] = invoice.InvoiceNumber;
            // The amount is sent as text: "N0" rounds to whole units and adds group separators,
            // for example 999.6 gives "1,000".
            request.Data["TotalAmount"] = invoice.TotalAmount.ToString("N0");

            return CommunicationEngine.Publish(runtime, request);
        }
    }
}
