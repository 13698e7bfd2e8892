/*
 * Publishes the carpet invoice-saved event under the key Carpet.Invoice.Saved and the reference
 * type CarpetInvoice. It follows the same null check, runtime creation and publish steps as the
 * other invoice publishers. Besides the customer and invoice fields, Data also carries the
 * remaining amount, delivery date, item count and items.
 */
using System;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.ViewModels.Communication.Carpet;

namespace Peltavex.Business.Communication.Carpet
{
    public class CarpetCommunicationService
    {
        public CommunicationPublishResult PublishInvoiceSaved(
            CarpetInvoiceCommunicationInfo invoice,
            string connectionString)
        {
            if (invoice == null)
            {
                throw new ArgumentNullException("invoice");
            }

            var runtime = CommunicationRuntimeFactory.Create(connectionString);

            var request = new CommunicationPublishRequest
            {
                EventKey = "Carpet.Invoice.Saved",
                ReferenceTypeKey = "CarpetInvoice",
                ReferenceId = invoice.InvoiceId.ToString(),
                OccurredAt = DateTime.Now
            };

            request.Data["PersonName"] = invoice.PersonName;
            request.Data["PersonCode"] = invoice.PersonCode;
            request.Data["Mobile"] = invoice.Mobile;

            request.Data["InvoiceNumber"] = invoice.InvoiceNumber;
            // Both amounts become N0 text, whole numbers with group separators, while
            // DeliveryDate, ItemCount and Items go into Data as they are.
            request.Data["TotalAmount"] = invoice.TotalAmount.ToString("N0");
            request.Data["RemainingAmount"] = invoice.RemainingAmount.ToString("N0");
            request.Data["DeliveryDate"] = invoice.DeliveryDate;
            request.Data["ItemCount"] = invoice.ItemCount;
            request.Data["Items"] = invoice.Items;

            return Peltavex.Framework.Communication.Engine.CommunicationEngine.Publish(
                runtime,
                request);
        }
    }
}
