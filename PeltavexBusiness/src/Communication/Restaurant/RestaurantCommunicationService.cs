/*
 * Publishes restaurant events for a saved invoice and for an assigned delivery. Both methods
 * reject a null model and reference the invoice id under RestaurantInvoice. They copy person and
 * invoice fields into Data and publish through a runtime created from the connection string.
 */
using Peltavex.Framework.Communication.Core;
using Peltavex.Framework.Communication.Core.Models;
using Peltavex.Framework.Communication.Engine;
using Peltavex.ViewModels.Communication.Restaurant;
using System;

namespace Peltavex.Business.Communication.Restaurant
{
    public class RestaurantCommunicationService
    {
        public CommunicationPublishResult PublishInvoiceSaved(RestaurantInvoiceCommunicationInfo invoice, string connectionString)
        {
            if (invoice == null)
            {
                throw new ArgumentNullException("invoice");
            }

            CommunicationRuntime runtime = CommunicationRuntimeFactory.Create(connectionString);

            CommunicationPublishRequest request = new CommunicationPublishRequest
            {
                EventKey = "Restaurant.Invoice.Saved",
                ReferenceTypeKey = "RestaurantInvoice",
                ReferenceId = invoice.InvoiceId.ToString(),
                OccurredAt = DateTime.Now
            };

            request.Data["PersonName"] = invoice.PersonName;
            request.Data["PersonCode"] = invoice.PersonCode;
            request.Data["Mobile"] = invoice.Mobile;
            request.Data["InvoiceNumber"] = invoice.InvoiceNumber;
            // "N0" turns the amount into text with group separators and no decimals, using the
            // current culture. Under en-US, 1234567.8 becomes "1,234,568".
            request.Data["TotalAmount"] = invoice.TotalAmount.ToString("N0");
            request.Data["Items"] = invoice.Items;

            return CommunicationEngine.Publish(runtime, request);
        }

        public CommunicationPublishResult PublishDeliveryAssigned(RestaurantDeliveryCommunicationInfo delivery, string connectionString)
        {
            if (delivery == null)
            {
                throw new ArgumentNullException("delivery");
            }

            CommunicationRuntime runtime = CommunicationRuntimeFactory.Create(connectionString);

            CommunicationPublishRequest request = new CommunicationPublishRequest
            {
                EventKey = "Restaurant.Delivery.Assigned",
                ReferenceTypeKey = "RestaurantInvoice",
                ReferenceId = delivery.InvoiceId.ToString(),
                OccurredAt = DateTime.Now
            };

            request.Data["PersonName"] = delivery.PersonName;
            request.Data["PersonCode"] = delivery.PersonCode;
            request.Data["Mobile"] = delivery.Mobile;
            request.Data["InvoiceNumber"] = delivery.InvoiceNumber;
            request.Data["DeliveryName"] = delivery.DeliveryName;
            // The amount is formatted exactly as in PublishInvoiceSaved.
            request.Data["TotalAmount"] = delivery.TotalAmount.ToString("N0");

            return CommunicationEngine.Publish(runtime, request);
        }
    }
}
